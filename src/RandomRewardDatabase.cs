/*
 * Loads the random-reward table from tab-separated text into a dictionary keyed by Id and hands
 * back its entries; ParseConfig must run before the configs are read, and each call replaces the
 * whole table.
 */
using System.Collections.Generic;

public class RandomRewardDatabase : IDatabase
{
    private Dictionary<string, RandomRewardConfig> _randomRewardDatabase = new Dictionary<string, RandomRewardConfig>();

    public string GetConfigName() { return "RandomReward"; }

    public void ParseConfig(string config)
    {
        // A fresh dictionary on every parse, so rows from an earlier config never survive a
        // reload.
        _randomRewardDatabase = new Dictionary<string, RandomRewardConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            // Rows with an empty Id are skipped; a repeated Id overwrites the earlier row, so the
            // last one wins.
            if (id != string.Empty)
            {
                _randomRewardDatabase[id] = new RandomRewardConfig
                {
                    Id = id,
                    RewardId = csv.GetString(i, "RewardId")
                };
            }
        }
    }

    /// <summary>
    /// Every random reward, in table order.
    /// </summary>
    public IEnumerable<RandomRewardConfig> GetRandomRewardConfigs()
    {
        return _randomRewardDatabase.Values;
    }
}
