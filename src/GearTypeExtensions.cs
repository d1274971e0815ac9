/// <summary>
/// What each gear type is: the fishing gear (rod, reel, line, boat) is upgraded, and each piece
/// drives one fisher attribute; bait is consumed and the rest is customization.
/// </summary>
public static class GearTypeExtensions
{
    public static bool IsUpgradable(this GearType type)
    {
        return type.GetMainFisherAttribute() != FisherAttribute.Invalid;
    }

    /// <summary>
    /// The attribute the gear mainly raises (the upgrades: attack, reel speed, line length, cast
    /// distance); Invalid for gear that raises none.
    /// </summary>
    public static FisherAttribute GetMainFisherAttribute(this GearType type)
    {
        switch (type)
        {
            case GearType.rod:
                return FisherAttribute.LineTensionMax;
            case GearType.reel:
                return FisherAttribute.ReelSpeed;
            case GearType.line:
                return FisherAttribute.LineLength;
            case GearType.boat:
                return FisherAttribute.CastDistance;
            default:
                return FisherAttribute.Invalid;
        }
    }
}
