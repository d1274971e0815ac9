/*
 * Parses the tab-separated achievement table into configs keyed by Id and hands them out as a
 * collection. ParseConfig replaces the whole map, so each call forgets the rows of the last one.
 */
using System.Collections.Generic;

public class AchievementDatabase : IDatabase
{
    private Dictionary<string, AchievementConfig> _achievementDatabase = new Dictionary<string, AchievementConfig>();

    public string GetConfigName() { return "Achievement"; }

    public void ParseConfig(string config)
    {
        _achievementDatabase = new Dictionary<string, AchievementConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            // Rows with a blank Id are skipped; a repeated Id keeps the later row.
            if (id != string.Empty)
            {
                _achievementDatabase[id] = new AchievementConfig
                {
                    Id = id,
                    Stat = EnumUtil.Parse<StatsType>(csv.GetString(i, "Stat"), StatsType.invalid, true),
                    Target = csv.GetInt(i, "Target"),
                    RewardId = csv.GetString(i, "RewardId")
                };
            }
        }
    }

    /// <summary>
    /// Every achievement, in table order.
    /// </summary>
    public IEnumerable<AchievementConfig> GetAchievementConfigs()
    {
        // The live value collection; a later ParseConfig swaps in a new map and leaves collections
        // taken earlier on the old one.
        return _achievementDatabase.Values;
    }
}
