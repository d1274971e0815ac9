using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grants an amount of one loot id to the current player.
/// </summary>
public class LootReward : Reward
{
    public LootReward(Inventory inventory, string id, EventContextIncome context) : base(id, context)
    {
        Inventory = inventory;
    }

    public Inventory Inventory { get; private set; }

    public override List<IReward> Redeem()
    {
        Player.Current.Loot.Add(Inventory, _analyticsEvent);
        return new List<IReward> { this };
    }

    protected override LocalizedText GetContentTitle()
    {
        return new LocalizedText(Databases.LootDB.GetLootConfig(Inventory.LootId).GetTitle());
    }

    /// <summary>
    /// The loot itself is the worth of the reward.
    /// </summary>
    public override Price GetPrice()
    {
        return new Price(Inventory.LootId, Inventory.Amount);
    }

    public override GameObject GetCompactView()
    {
        GameObject view = GameObject.Instantiate(Resources.Load(typeof(WidgetLoot).ToString())) as GameObject;
        view.GetComponent<WidgetLoot>().Setup(Inventory);
        return view;
    }

    public override GameObject GetExtendedView()
    {
        return GetCompactView();
    }
}
