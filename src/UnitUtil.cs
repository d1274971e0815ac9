using System.Globalization;

/// <summary>
/// Fish measures as text: lengths are in centimetres, masses in kilograms.
/// </summary>
public static class UnitUtil
{
    /// <summary>
    /// 45.3 gives "45.3 cm"; from a metre up, metres: 123 gives "1.23 m".
    /// </summary>
    public static string GetFormattedLength(float length)
    {
        if (length >= 100f)
        {
            return (length / 100f).ToString("0.##", CultureInfo.InvariantCulture) + " m";
        }
        return length.ToString("0.#", CultureInfo.InvariantCulture) + " cm";
    }

    /// <summary>
    /// 2.5 gives "2.5 kg"; under a kilogram, grams: 0.35 gives "350 g".
    /// </summary>
    public static string GetFormattedMass(float mass)
    {
        if (mass < 1f)
        {
            return (mass * 1000f).ToString("0", CultureInfo.InvariantCulture) + " g";
        }
        return mass.ToString("0.##", CultureInfo.InvariantCulture) + " kg";
    }
}
