using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// A tournament's reward tiers, each with the share of players it covers and its reward.
/// </summary>
public class WidgetTournamentRewards : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;

    private List<GameObject> _tiers = new List<GameObject>();

    public void Setup(Tournament t)
    {
        _tiers.ForEach(o => Destroy(o));
        _tiers.Clear();

        if (_content == null || t.Config.Tiers == null)
        {
            return;
        }

        foreach (TournamentTier tier in t.Config.Tiers)
        {
            IReward reward = RewardFactory.Create(tier.GetTournamentRewardId(t.Config.Id));
            if (reward == null)
            {
                continue;
            }

            // A row per tier: the share of players it covers, then its reward.
            TextMeshProUGUI row = new GameObject("Tier" + tier.Tier).AddComponent<TextMeshProUGUI>();
            row.transform.SetParent(_content, false);
            row.text = Mathf.RoundToInt(tier.Portion * 100f) + "%";

            GameObject view = reward.GetCompactView();
            if (view != null)
            {
                view.transform.SetParent(row.transform, false);
            }
            _tiers.Add(row.gameObject);
        }
    }
}
