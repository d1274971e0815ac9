using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Picks one inner reward by weight on each redeem. Inner rewards are built once, at construction.
/// </summary>
public class TableReward : Reward
{
  private WeightedList<IReward> _table;
  private int _sum;
  private Dictionary<string, int> _weightedIds;

  public TableReward(Dictionary<string, int> weightedIds, string id, EventContextIncome e) : base(id, e)
  {
    _weightedIds = new Dictionary<string, int>();
    _table = new WeightedList<IReward>();

    foreach (var key in weightedIds.Keys)
    {
      Add(key, weightedIds[key]);
    }
  }

  public void Add(string rewardId, int weight)
  {
    var innerReward = RewardFactory.Create(rewardId, _analyticsEvent);
    if (innerReward != null)
    {
      _table.Add(innerReward, weight);
      // The sum and the odds count only ids that resolved, so they reflect what can actually be
      // picked.
      _weightedIds[rewardId] = weight;
      _sum += weight;
    }
    else
    {
      Debug.LogWarning("TableReward with id " + _id + " contains an id which doesn't exist: " + rewardId);
    }
  }

  public override List<IReward> Redeem()
  {
    var rewards = new List<IReward>();

    // An empty table gives an empty result, assuming Pick returns null when empty.
    var reward = _table.Pick();
    if (reward != null)
    {
      rewards.AddRange(reward.Redeem());
    }

    return rewards;
  }

  public override LocalizedText GetCaption()
  {
    return new LocalizedText("txt_rewardTableCaption");
  }

  public override GameObject GetCompactView()
  {
    return null;
  }

  public override GameObject GetExtendedView()
  {
    var list = WidgetList.Create("TableReward");
    foreach (var reward in _table)
    {
      var extendedView = reward.GetExtendedView();
      if (extendedView != null)
      {
        list.Add(extendedView);
      }
    }

    return list.gameObject;
  }

  /// <summary>
  /// Example: weights 3 and 1 give odds 0.75 and 0.25. An unknown id, one that failed to resolve,
  /// or a zero sum gives 0.
  /// </summary>
  public float GetOdds(string rewardId)
  {
    int weight = 0;

    if(_weightedIds.TryGetValue(rewardId, out weight))
    {
      if(_sum > 0)
      {
        return (float)weight / _sum;
      }
    }

    return 0;
  }
}
