/*
 * Parses a tab-separated strings table into one StringConfig per key with its English and French
 * text, and answers lookups by key; each parse replaces the whole table.
 */
using System.Collections.Generic;

/// <summary>
/// The localized strings, one row per key with a column per language.
/// </summary>
public class StringDatabase : IDatabase
{
    private Dictionary<string, StringConfig> _stringDatabase = new Dictionary<string, StringConfig>();

    public string GetConfigName() { return "Strings"; }

    public void ParseConfig(string config)
    {
        _stringDatabase = new Dictionary<string, StringConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string key = csv.GetString(i, "Key");
            // Blank keys are skipped; a repeated key keeps the last row.
            if (key != string.Empty)
            {
                _stringDatabase[key] = new StringConfig
                {
                    Key = key,
                    EnglishString = csv.GetString(i, "English"),
                    FrenchString = csv.GetString(i, "French")
                };
            }
        }
    }

    public bool TryGetStringConfig(string key, out StringConfig config)
    {
        // Dictionary.TryGetValue throws on a null key, so a null key is answered here as not
        // found, with a default config.
        if (key == null)
        {
            config = default(StringConfig);
            return false;
        }
        return _stringDatabase.TryGetValue(key, out config);
    }
}
