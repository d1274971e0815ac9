/*
 * Reads typed values from MiniJSON tables without throwing. Every reader goes through Find, which
 * looks up the key and logs a warning only when asked to. The numeric and bool readers then
 * convert in Read, which turns a failed conversion into a warning and the default. Strings, lists
 * and tables are converted or cast directly instead.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed reads from MiniJSON tables. A null table, a missing key or a value of the wrong kind gives
/// the default; warnIfMissing logs the missing key. Numbers may be int, long, float or double.
/// </summary>
public static class JsonUtil
{
    public static string ExtractString(Hashtable data, string key, string defaultValue = "", bool warnIfMissing = false)
    {
        object value = Find(data, key, warnIfMissing);
        // Any found value becomes text in the invariant culture, so the number 3.5 reads as "3.5"
        // and never as "3,5".
        return value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static int ExtractInt(Hashtable data, string key, int defaultValue = 0, bool warnIfMissing = false)
    {
        // Convert.ToInt32 rounds a double to the nearest even integer, so 2.5 gives 2 and 3.5
        // gives 4. A value beyond int's range throws and falls back to the default.
        return Read<int>(data, key, defaultValue, warnIfMissing, v => Convert.ToInt32(v, CultureInfo.InvariantCulture));
    }

    public static long ExtractLong(Hashtable data, string key, long defaultValue = 0, bool warnIfMissing = false)
    {
        return Read<long>(data, key, defaultValue, warnIfMissing, v => Convert.ToInt64(v, CultureInfo.InvariantCulture));
    }

    public static float ExtractFloat(Hashtable data, string key, float defaultValue = 0f, bool warnIfMissing = false)
    {
        return Read<float>(data, key, defaultValue, warnIfMissing, v => Convert.ToSingle(v, CultureInfo.InvariantCulture));
    }

    public static double ExtractDouble(Hashtable data, string key, double defaultValue = 0d, bool warnIfMissing = false)
    {
        return Read<double>(data, key, defaultValue, warnIfMissing, v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
    }

    public static bool ExtractBool(Hashtable data, string key, bool defaultValue = false, bool warnIfMissing = false)
    {
        return Read<bool>(data, key, defaultValue, warnIfMissing, v => Convert.ToBoolean(v, CultureInfo.InvariantCulture));
    }

    public static ArrayList ExtractArrayList(Hashtable data, string key, ArrayList defaultValue = null, bool warnIfMissing = false)
    {
        // A value of another kind fails the cast and gives the default without a warning; only a
        // missing key warns.
        ArrayList value = Find(data, key, warnIfMissing) as ArrayList;
        return value != null ? value : defaultValue;
    }

    public static Hashtable ExtractHashtable(Hashtable data, string key, Hashtable defaultValue = null, bool warnIfMissing = false)
    {
        Hashtable value = Find(data, key, warnIfMissing) as Hashtable;
        return value != null ? value : defaultValue;
    }

    private static object Find(Hashtable data, string key, bool warnIfMissing)
    {
        // Hashtable's indexer yields null for an absent key, so an absent key and a stored null
        // both count as missing.
        object value = data != null ? data[key] : null;
        if (value == null && warnIfMissing)
        {
            Debug.LogWarning("Missing json key: " + key);
        }
        return value;
    }

    private static T Read<T>(Hashtable data, string key, T defaultValue, bool warnIfMissing, Func<object, T> convert)
    {
        object value = Find(data, key, warnIfMissing);
        if (value == null)
        {
            return defaultValue;
        }
        try
        {
            // For example, the string "abc" read as an int throws here and ends in the default.
            return convert(value);
        }
        catch (Exception)
        {
            Debug.LogWarning("Bad json value for " + key + ": " + value);
            return defaultValue;
        }
    }
}
