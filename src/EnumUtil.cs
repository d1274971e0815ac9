using System;

/// <summary>
/// Enum parsing that falls back to a default for empty or unknown text.
/// </summary>
public static class EnumUtil
{
    public static T Parse<T>(string value, T defaultValue, bool ignoreCase = false) where T : struct
    {
        T result;
        if (!string.IsNullOrEmpty(value) && Enum.TryParse<T>(value.Trim(), ignoreCase, out result))
        {
            return result;
        }
        return defaultValue;
    }
}
