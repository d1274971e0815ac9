using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grants gear to the current player. Consumable gear gets the amount as charge, other gear
/// unlimited charge. A known uid adds the charge to that owned gear (a refill).
/// </summary>
public class GearReward : Reward
{
    private GearConfig _config;
    private int _amount;
    private string _uid;

    public GearReward(GearConfig config, List<GearPowerFactoryData> fixedPowers, RandomRange randomPowers, int amount, string id, EventContextIncome e) : base(id, e)
    {
        // Gear has no powers to set yet, so fixedPowers and randomPowers are not applied.
        _config = config;
        _amount = amount;
    }

    public GearReward(GearConfig config, int amount, string uid, EventContextIncome e) : base(config.GetRewardId(), e)
    {
        _config = config;
        _amount = amount;
        _uid = uid;
    }

    private Gear CreateGear()
    {
        int charge = _config.IsConsumable() ? _amount : int.MaxValue;
        string uid = string.IsNullOrEmpty(_uid) ? Guid.NewGuid().ToString() : _uid;
        return GearFactory.CreateGear(_config.Id, charge, uid);
    }

    public override List<IReward> Redeem()
    {
        Player.Current.Gear.Add(CreateGear(), _analyticsEvent);
        return new List<IReward> { this };
    }

    protected override LocalizedText GetContentTitle()
    {
        return _config.GetTitle();
    }

    public override Price GetPrice()
    {
        return _config.Price;
    }

    public override GameObject GetCompactView()
    {
        GameObject view = GameObject.Instantiate(Resources.Load(typeof(WidgetGear).ToString())) as GameObject;
        view.GetComponent<WidgetGear>().Setup(CreateGear());
        return view;
    }

    public override GameObject GetExtendedView()
    {
        return GetCompactView();
    }
}
