/// <summary>
/// A fixed power that the reward table gives a gear reward. Gear has no powers, so nothing of it is
/// kept.
/// </summary>
public class GearPowerFactoryData
{
    public GearPowerFactoryData(string gearPowerId, float scale)
    {
    }
}
