using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Duration formatting and date parsing. The formats are raw LocalizedText formats.
/// </summary>
public static class TimeUtil
{
    private static readonly int[] UnitSeconds = { 86400, 3600, 60, 1 };
    private static readonly string[] UnitSuffixes = { "d", "h", "m", "s" };

    /// <summary>
    /// At most maxUnits units, from the largest one that is not zero, zero ones left out:
    /// 93784 s gives "1d 2h" with 2 units and "1d" with 1; no time gives "0s". A negative time
    /// (since an end) is shown by its size.
    /// </summary>
    public static LocalizedText FormatBuilder(float seconds, int maxUnits = 2)
    {
        long remaining = (long)Mathf.Abs(seconds);
        List<string> parts = new List<string>();
        List<object> args = new List<object>();
        bool started = false;
        int used = 0;
        for (int i = 0; i < UnitSeconds.Length && used < maxUnits; i++)
        {
            long value = remaining / UnitSeconds[i];
            remaining %= UnitSeconds[i];
            started |= value > 0;
            if (started)
            {
                used++;
                if (value > 0)
                {
                    parts.Add("{" + args.Count + "}" + UnitSuffixes[i]);
                    args.Add(value);
                }
            }
        }
        if (args.Count == 0)
        {
            return new LocalizedText("{0}s", 0);
        }
        return new LocalizedText(string.Join(" ", parts.ToArray()), args.ToArray());
    }

    /// <summary>
    /// A clock: "1:02:03", or "02:03" under an hour. adjustForRefresh rounds up to the whole
    /// second, so a countdown redrawn each second shows 00:00 only once it has ended.
    /// </summary>
    public static LocalizedText FormatRacing(float seconds, bool adjustForRefresh)
    {
        float clamped = Mathf.Max(0f, seconds);
        long total = (long)(adjustForRefresh ? Math.Ceiling(clamped) : Math.Floor(clamped));
        long hours = total / 3600;
        string minutes = (total / 60 % 60).ToString("00");
        string secs = (total % 60).ToString("00");
        if (hours > 0)
        {
            return new LocalizedText("{0}:{1}:{2}", hours, minutes, secs);
        }
        return new LocalizedText("{0}:{1}", minutes, secs);
    }

    /// <summary>
    /// Parses a date written in UTC (e.g. "2017-03-01 12:00"); empty or bad text gives fallback.
    /// </summary>
    public static DateTime SafeParse(string s, DateTime fallback)
    {
        DateTime result;
        if (!string.IsNullOrEmpty(s) && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out result))
        {
            return result;
        }
        return fallback;
    }
}
