using UnityEngine;

/// <summary>
/// A wait in unscaled real time, from its creation.
/// </summary>
public class RealtimeDuration : Duration
{
    public RealtimeDuration(float seconds) : base(seconds)
    {
    }

    protected override float Now()
    {
        return Time.realtimeSinceStartup;
    }
}
