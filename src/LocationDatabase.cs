using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationDatabase : IDatabase
{
    private Dictionary<string, LocationConfig> _locationDatabase = new Dictionary<string, LocationConfig>();

    public string GetConfigName() { return "Location"; }

    /// <summary>
    /// Reward ids come from the columns named after the star types: MissionRewardId,
    /// RegularFishRewardId and SpecialFishRewardId; an empty cell gives no reward.
    /// </summary>
    public void ParseConfig(string config)
    {
        _locationDatabase = new Dictionary<string, LocationConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            if (id != string.Empty)
            {
                LocationConfig lc = new LocationConfig
                {
                    Id = id,
                    WorldId = csv.GetString(i, "WorldId"),
                    Rewards = new Dictionary<StarType, string>()
                };
                foreach (StarType type in Enum.GetValues(typeof(StarType)))
                {
                    string rewardId = csv.GetString(i, type + "RewardId");
                    if (rewardId != string.Empty)
                    {
                        lc.Rewards[type] = rewardId;
                    }
                }

                _locationDatabase[id] = lc;
            }
        }
    }

    /// <summary>
    /// Every location, in table order.
    /// </summary>
    public IEnumerable<LocationConfig> GetLocationConfigs()
    {
        return _locationDatabase.Values;
    }

    public LocationConfig GetLocationConfig(string locationId)
    {
        if (locationId != null && _locationDatabase.ContainsKey(locationId))
        {
            return _locationDatabase[locationId];
        }

        Debug.LogWarning("Location Database doesn't have configuration for locationId: " + locationId);
        return LocationConfig.Invalid;
    }

    /// <summary>
    /// The reward of a location for a star type; null when the location has none.
    /// </summary>
    public IReward GetReward(string locationId, StarType type, EventContextIncome context)
    {
        LocationConfig lc = GetLocationConfig(locationId);
        if (lc.IsValid() && lc.Rewards.ContainsKey(type))
        {
            return RewardFactory.Create(lc.Rewards[type], context);
        }
        return null;
    }
}
