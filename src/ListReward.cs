/*
 * Groups several rewards into one. Redeem redeems each inner reward in list order and concatenates
 * what each returns, so nested bundles flatten into a single list. Both views go through
 * CreateListView, which asks each inner reward for the chosen view and adds it to one WidgetList.
 */
using System;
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
        return CreateListView(reward => reward.GetCompactView());
    }

    public override GameObject GetExtendedView()
    {
        return CreateListView(reward => reward.GetExtendedView());
    }

    private GameObject CreateListView(Func<IReward, GameObject> createView)
    {
        WidgetList list = WidgetList.Create("ListReward");
        foreach (IReward reward in _rewards)
        {
            GameObject view = createView(reward);
            // A reward without a view is left out rather than added as null.
            if (view != null)
            {
                list.Add(view);
            }
        }
        return list.gameObject;
    }
}
