using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bundle: redeeming it redeems every inner reward and returns all that they granted.
/// </summary>
public class ListReward : Reward
{
    private List<IReward> _rewards;

    public ListReward(List<IReward> rewards, string id, EventContextIncome e) : base(id, e)
    {
        _rewards = rewards;
    }

    public override List<IReward> Redeem()
    {
        List<IReward> redeemed = new List<IReward>();
        foreach (IReward reward in _rewards)
        {
            redeemed.AddRange(reward.Redeem());
        }
        return redeemed;
    }

    public override GameObject GetCompactView()
    {
        WidgetList list = WidgetList.Create("ListReward");
        foreach (IReward reward in _rewards)
        {
            GameObject view = reward.GetCompactView();
            if (view != null)
            {
                list.Add(view);
            }
        }
        return list.gameObject;
    }

    public override GameObject GetExtendedView()
    {
        WidgetList list = WidgetList.Create("ListReward");
        foreach (IReward reward in _rewards)
        {
            GameObject view = reward.GetExtendedView();
            if (view != null)
            {
                list.Add(view);
            }
        }
        return list.gameObject;
    }
}
