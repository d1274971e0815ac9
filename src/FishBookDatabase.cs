using System;
using System.Collections.Generic;
using UnityEngine;

public class FishBookDatabase : IDatabase
{
    private Dictionary<string, FishBookConfig> _fishBookDatabase = new Dictionary<string, FishBookConfig>();

    public string GetConfigName() { return "FishBook"; }

    /// <summary>
    /// Fishes is a comma-separated list of fish ids; the reward ids come from the columns RewardD
    /// to RewardS, one per rating, and an empty cell gives no reward.
    /// </summary>
    public void ParseConfig(string config)
    {
        _fishBookDatabase = new Dictionary<string, FishBookConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            if (id != string.Empty)
            {
                FishBookConfig fb = new FishBookConfig
                {
                    Id = id,
                    WorldId = csv.GetString(i, "WorldId"),
                    Fishes = csv.GetList(i, "Fishes"),
                    Rewards = new Dictionary<Rating, string>()
                };
                foreach (Rating rating in Enum.GetValues(typeof(Rating)))
                {
                    string rewardId = csv.GetString(i, "Reward" + rating);
                    if (rating != Rating.None && rewardId != string.Empty)
                    {
                        fb.Rewards[rating] = rewardId;
                    }
                }

                _fishBookDatabase[id] = fb;
            }
        }
    }

    /// <summary>
    /// The collection holding the fish; Invalid when no collection has it.
    /// </summary>
    public FishBookConfig GetFishBookConfigForFish(FishConfig fish)
    {
        foreach (FishBookConfig fb in _fishBookDatabase.Values)
        {
            if (fb.Fishes.Contains(fish.Id))
            {
                return fb;
            }
        }
        return FishBookConfig.Invalid;
    }

    public IEnumerable<FishBookConfig> GetFishBookConfigsFromWorldId(string worldId)
    {
        List<FishBookConfig> list = new List<FishBookConfig>();
        foreach (FishBookConfig fb in _fishBookDatabase.Values)
        {
            if (fb.WorldId == worldId)
            {
                list.Add(fb);
            }
        }
        return list;
    }
}
