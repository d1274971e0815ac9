using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A countdown in real UTC time, kept in saved data: it runs from its start time for its
/// duration, so it goes on while the game is closed.
/// </summary>
public class Timer
{
    private DateTime _startTime;
    private float _duration;

    public Timer(float seconds) : this(DateTime.UtcNow, seconds)
    {
    }

    private Timer(DateTime startTime, float seconds)
    {
        _startTime = startTime;
        _duration = seconds;
    }

    /// <summary>
    /// Null for null data.
    /// </summary>
    public static Timer FromJsonData(Hashtable data)
    {
        if (data == null)
        {
            return null;
        }
        DateTime start = DateTime.FromFileTimeUtc(JsonUtil.ExtractLong(data, "StartTime", DateTime.UtcNow.ToFileTimeUtc(), true));
        return new Timer(start, JsonUtil.ExtractFloat(data, "Duration", 0f, true));
    }

    public Hashtable ToJsonData()
    {
        Hashtable data = new Hashtable();
        data["StartTime"] = _startTime.ToFileTimeUtc();
        data["Duration"] = _duration;
        return data;
    }

    /// <summary>
    /// Starts again from now, for the same duration.
    /// </summary>
    public void Reset()
    {
        _startTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Puts the start at now plus the given seconds; -600 makes the timer 600 s under way.
    /// </summary>
    public void UpdateStartTime(int seconds)
    {
        _startTime = DateTime.UtcNow.AddSeconds(seconds);
    }

    public void UpdateDuration(float seconds)
    {
        _duration = seconds;
    }

    private float GetElapsedTime()
    {
        return (float)(DateTime.UtcNow - _startTime).TotalSeconds;
    }

    /// <summary>
    /// Seconds left, 0 once done.
    /// </summary>
    public float GetRemainingTime()
    {
        return Mathf.Max(0f, _duration - GetElapsedTime());
    }

    /// <summary>
    /// The elapsed fraction, 0 to 1; a timer of no duration is done at once.
    /// </summary>
    public float Value01()
    {
        return _duration > 0f ? Mathf.Clamp01(GetElapsedTime() / _duration) : 1f;
    }

    public bool IsDone()
    {
        return GetRemainingTime() <= 0f;
    }
}
