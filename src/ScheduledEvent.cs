using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A [start, end) time window in UTC: upcoming before start, active inside, expired from end on.
/// </summary>
public class ScheduledEvent : IComparable
{
    public ScheduledEvent(DateTime start, DateTime end)
    {
        StartDate = start;
        EndDate = end;
    }

    public DateTime StartDate { get; private set; }

    public DateTime EndDate { get; private set; }

    /// <summary>
    /// Null when the data holds no window.
    /// </summary>
    public static ScheduledEvent FromData(Hashtable data)
    {
        if (data == null || !data.ContainsKey("StartDate") || !data.ContainsKey("EndDate"))
        {
            return null;
        }

        return new ScheduledEvent(new DateTime(JsonUtil.ExtractLong(data, "StartDate"), DateTimeKind.Utc),
                                  new DateTime(JsonUtil.ExtractLong(data, "EndDate"), DateTimeKind.Utc));
    }

    public Hashtable ToJsonData()
    {
        Hashtable data = new Hashtable();
        data["StartDate"] = StartDate.Ticks;
        data["EndDate"] = EndDate.Ticks;
        return data;
    }

    /// <summary>
    /// The cheat-resistant clock when it is valid, else the device clock.
    /// </summary>
    private static DateTime Now()
    {
        return UnbiasedTime.Instance.IsValid ? UnbiasedTime.Instance.UtcNow() : DateTime.UtcNow;
    }

    public bool IsActive()
    {
        DateTime now = Now();
        return now >= StartDate && now < EndDate;
    }

    public bool IsExpired()
    {
        return Now() >= EndDate;
    }

    /// <summary>
    /// Seconds until the start while upcoming, else until the end (negative once expired).
    /// </summary>
    public float GetSecondsLeft()
    {
        DateTime now = Now();
        DateTime target = now < StartDate ? StartDate : EndDate;
        return (float)(target - now).TotalSeconds;
    }

    /// <summary>
    /// A timer running out at the end of the window; null once it has ended.
    /// </summary>
    public Timer GetTimer()
    {
        float seconds = (float)(EndDate - Now()).TotalSeconds;
        return seconds > 0 ? new Timer(seconds) : null;
    }

    /// <summary>
    /// Start and end to the minute, e.g. "201705010000_201705080000".
    /// </summary>
    public override string ToString()
    {
        return StartDate.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + "_" + EndDate.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Earlier start first, then earlier end.
    /// </summary>
    public int CompareTo(object obj)
    {
        ScheduledEvent other = (ScheduledEvent)obj;
        int result = StartDate.CompareTo(other.StartDate);
        return result != 0 ? result : EndDate.CompareTo(other.EndDate);
    }
}
