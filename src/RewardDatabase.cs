/*
 * Keeps reward configs by id, loaded from a tab-separated table. Each parse replaces the whole
 * map, then adds a fix-type gear reward for every non-consumable gear that has no row of its own.
 * It reads Databases.GearDB during parsing, so gear configs must already be loaded for those
 * entries to appear. Lookups of unknown, null or empty ids log a warning and return
 * RewardConfig.Invalid.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardDatabase : IDatabase
{
  private Dictionary<string, RewardConfig> _rewardDatabase = new Dictionary<string, RewardConfig>();

  public string GetConfigName()
  {
    return "Reward";
  }
  
  public void ParseConfig(string config)
  {
    _rewardDatabase = new Dictionary<string, RewardConfig>();

    var db = new CSVData(config, '\t');

    for (int i = 0; i < db.Count; i++)
    {
      var id = db.GetString(i, "Id");
      // Rows with an empty Id are skipped. A repeated id keeps the last row read.
      if (id != string.Empty)
      {
        // An unrecognised Type becomes invalid, which RewardFactory.Create refuses to build.
        var type = EnumUtil.Parse<RewardType>(db.GetString(i, "Type"), RewardType.invalid);
        var data = db.GetString(i, "Data");

        _rewardDatabase[id] = new RewardConfig(id, type, data);
      }
    }

    AddNonConsumableGearRewards();
  }

  private void AddNonConsumableGearRewards()
  {
    var gearConfigs = Databases.GearDB.GetGearConfigs();

    foreach (var gearConfig in gearConfigs)
    {
      if (!gearConfig.IsConsumable())
      {
        var rewardId = gearConfig.GetRewardId();
        // A row from the table always takes precedence over the generated gear entry.
        if (_rewardDatabase.ContainsKey(rewardId))
        {
          continue;
        }

        // Example: gear id "gearRod" gives {"Type": "gear", "Id": "gearRod"}. The doubled braces
        // are string.Format escapes for literal braces.
        var data = string.Format("{{\"Type\": \"gear\", \"Id\": \"{0}\"}}", gearConfig.Id);
        _rewardDatabase[rewardId] = new RewardConfig(rewardId, RewardType.fix, data);
      }
    }
  }

  public RewardConfig GetRewardConfig(string id)
  {
    if (!string.IsNullOrEmpty(id) && _rewardDatabase.ContainsKey(id))
    {
      return _rewardDatabase[id];
    }

    Debug.LogWarning(string.Format("Reward Database doesn't have configuration for id '{0}'", id == null ? "null" : id));
    return RewardConfig.Invalid;
  }
}
