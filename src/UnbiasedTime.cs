using System;

/// <summary>
/// The clock that time-limited content reads. It trusts the device clock here, so it is always
/// valid.
/// </summary>
public class UnbiasedTime
{
    private static readonly UnbiasedTime _instance = new UnbiasedTime();

    public static UnbiasedTime Instance
    {
        get { return _instance; }
    }

    public bool IsValid
    {
        get { return true; }
    }

    public DateTime UtcNow()
    {
        return DateTime.UtcNow;
    }
}
