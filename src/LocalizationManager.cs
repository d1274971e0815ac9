/// <summary>
/// The localization tables: the strings of Databases.StringDB in the current language. A key that
/// the table lacks comes back as the key itself.
/// </summary>
public static class LocalizationManager
{
    // english is the enum's default value
    public static Language Language { get; set; }

    public static bool HasKey(string key)
    {
        StringConfig config;
        return Databases.StringDB.TryGetStringConfig(key, out config);
    }

    public static string GetString(string key, Language language)
    {
        StringConfig config;
        if (!Databases.StringDB.TryGetStringConfig(key, out config))
        {
            return key;
        }

        string text = language == Language.french ? config.FrenchString : config.EnglishString;
        // An untranslated string falls back to English.
        return string.IsNullOrEmpty(text) ? config.EnglishString : text;
    }
}
