/// <summary>
/// One piece of gear or customization. Bait is consumed one charge per cast; characters, hats and
/// boats are customizations, drawn by Rarity from the customization rewards.
/// </summary>
public struct GearConfig
{
    public string Id;
    public GearType Type;
    public Rarity Rarity;
    public int RequiredLevel;
    public int MaxQuantity;
    public string WorldId;
    public Price Price;
    public Price UpgradePrice;
    public int MaxUpgradeLevel;
    public string NextId;
    public bool Default;

    public static GearConfig Invalid = new GearConfig { Id = "invalid", Type = GearType.invalid };

    public LocalizedText GetTitle()
    {
        return new LocalizedText("txt_" + Id);
    }

    public bool IsCustomization()
    {
        return Type == GearType.character || Type == GearType.hat || Type == GearType.boat;
    }

    public bool IsUpgradable()
    {
        return MaxUpgradeLevel > 0;
    }

    public bool IsConsumable()
    {
        return Type == GearType.bait;
    }

    /// <summary>
    /// For example gear "gearRod1" is given by the reward "rewardGearRod1".
    /// </summary>
    public string GetRewardId()
    {
        return "reward" + StringUtil.UppercaseFirst(Id);
    }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(Id) && Id != Invalid.Id;
    }
}
