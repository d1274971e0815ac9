using UnityEngine;

/// <summary>
/// A wait in unscaled real time, from its creation.
/// </summary>
public class RealtimeDuration
{
    private float _start;
    private float _seconds;

    public RealtimeDuration(float seconds)
    {
        _start = Time.realtimeSinceStartup;
        _seconds = seconds;
    }

    public bool IsDone()
    {
        return Time.realtimeSinceStartup - _start >= _seconds;
    }

    /// <summary>
    /// The elapsed fraction, 0 to 1.
    /// </summary>
    public float Value01()
    {
        return _seconds > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - _start) / _seconds) : 1f;
    }
}
