/*
 * Parses the credits table into a list of lines and drops rows whose type isn't recognised.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The credits, one line per row in table order: columns Type (a CreditsSectionType), English and
/// French.
/// </summary>
public class CreditsDatabase : IDatabase
{
    private List<CreditsConfig> _credits = new List<CreditsConfig>();

    public string GetConfigName() { return "Credits"; }

    public void ParseConfig(string config)
    {
        _credits = new List<CreditsConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            CreditsSectionType type = EnumUtil.Parse<CreditsSectionType>(csv.GetString(i, "Type"), CreditsSectionType.invalid, true);
            // A bad row is logged with its zero-based index and its raw Type text, then skipped;
            // the remaining rows still load.
            if (type == CreditsSectionType.invalid)
            {
                Debug.LogWarning("Credits row " + i + " has an invalid type: " + csv.GetString(i, "Type"));
                continue;
            }

            // A list, not a map: rows have no key, so duplicates and table order are both kept.
            _credits.Add(new CreditsConfig
            {
                SectionType = type,
                EnglishString = csv.GetString(i, "English"),
                FrenchString = csv.GetString(i, "French")
            });
        }
    }

    public IEnumerable<CreditsConfig> GetConfigs()
    {
        // The live list; ParseConfig replaces it, so a list taken earlier keeps the old lines.
        return _credits;
    }
}
