/// <summary>
/// Small text helpers.
/// </summary>
public static class StringUtil
{
    /// <summary>
    /// "hunt" gives "Hunt"; null and empty text come back as they are.
    /// </summary>
    public static string UppercaseFirst(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        return char.ToUpperInvariant(s[0]) + s.Substring(1);
    }

    /// <summary>
    /// The TextMeshPro tag of a sprite of the inline sprite sheet, e.g. "&lt;sprite=5&gt;".
    /// </summary>
    public static string GetTMProSprite(int id)
    {
        return "<sprite=" + id + ">";
    }

    /// <summary>
    /// A name longer than maxLength is cut so that it ends with "..." and is maxLength long.
    /// </summary>
    public static string TruncateUsername(string name, int maxLength)
    {
        if (name == null || name.Length <= maxLength)
        {
            return name;
        }
        const string ellipsis = "...";
        return maxLength > ellipsis.Length ? name.Substring(0, maxLength - ellipsis.Length) + ellipsis : name.Substring(0, maxLength);
    }
}
