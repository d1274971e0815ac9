/// <summary>
/// A fixed power for a gear reward; a scale of -1 means none was given.
/// </summary>
public class GearPowerFactoryData
{
    public GearPowerFactoryData(string gearPowerId, float scale)
    {
        GearPowerId = gearPowerId;
        Scale = scale;
    }

    public string GearPowerId { get; private set; }

    public float Scale { get; private set; }
}
