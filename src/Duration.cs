using UnityEngine;

/// <summary>
/// A wait in game time (Time.time), from its creation.
/// </summary>
public class Duration
{
    private float _start;
    private float _seconds;

    public Duration(float seconds)
    {
        _start = Now();
        _seconds = seconds;
    }

    protected virtual float Now()
    {
        return Time.time;
    }

    public bool IsDone()
    {
        return Now() - _start >= _seconds;
    }

    /// <summary>
    /// The elapsed fraction, 0 to 1.
    /// </summary>
    public float Value01()
    {
        return _seconds > 0f ? Mathf.Clamp01((Now() - _start) / _seconds) : 1f;
    }
}
