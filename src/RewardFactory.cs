/*
 * Builds reward objects from reward configs. Create looks an id up in the reward database and
 * dispatches on the row's type. Fix rows hold a JSON object whose own Type selects loot, gear or
 * customization. List rows hold a JSON array of reward ids, and table rows hold a JSON array of Id
 * and Weight objects. List, table and customization rewards build their inner rewards by calling
 * Create again, so nested ids must eventually reach fix rows. Failures log a warning and return
 * null, which callers must check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public static class RewardFactory
{
  /// <summary>
  /// Example: an id whose row has type list and data ["a","b"] becomes a ListReward holding the
  /// rewards built for "a" and "b".
  /// </summary>
  public static IReward Create(string id, EventContextIncome e = null)
  {
    var rc = Databases.RewardDB.GetRewardConfig(id);

    // An invalid config and a type not handled by the switch both fall through to the warning and
    // null.
    if (rc.IsValid())
    {
      switch (rc.Type)
      {
        case RewardType.fix:
        {
          return CreateFixReward(rc, e);
        }
        case RewardType.list:
        {
          return CreateListReward(rc, e);
        }
        case RewardType.table:
        {
          return CreateTableReward(rc, e);
        }
      }
    }

    Debug.LogWarning(string.Format("Reward {0} could not be created", id));
    return null;
  }

  /// <summary>
  /// Builds a fix reward from already-parsed JSON with no database row. The resulting reward
  /// therefore carries RewardConfig.Invalid's id.
  /// </summary>
  public static IReward CreateFixReward(Hashtable ht, EventContextIncome e)
  {
    return CreateFixReward(ht, RewardConfig.Invalid, e);
  }

  private static IReward CreateFixReward(Hashtable ht, RewardConfig rc, EventContextIncome e)
  {
    if (ht != null)
    {
      // A missing or unrecognised Type parses to invalid and lands in the default branch.
      var type = EnumUtil.Parse(
                       JsonUtil.ExtractString(ht, "Type"),
                       FixRewardType.invalid
                   );

      switch (type)
      {
        case FixRewardType.loot:
        {
          return CreateLootReward(rc, ht, e);
        }
        case FixRewardType.gear:
        {
          return CreateGearReward(rc, ht, e);
        }
        case FixRewardType.customize:
          return CreateCustomizationReward(rc, ht, e);
        default:
        {
          Debug.LogWarning(string.Format("Fix loot type not supproted : {0}", type));
          break;
        }
      }
    }

    return null;
  }

  private static IReward CreateFixReward(RewardConfig rc, EventContextIncome e)
  {

    var ht = MiniJsonExtensions.hashtableFromJson(rc.Data);

    // A null table is only logged here; the overload below then returns null for it.
    if (ht == null)
    {
      Debug.Log("Unable to create hashtable for reward, json was: " + rc.Data);
    }

    return CreateFixReward(ht, rc, e);
  }

  private static IReward CreateLootReward(RewardConfig rc, Hashtable ht, EventContextIncome e)
  {
    // An embedded Inventory object takes priority. Otherwise the Id and Amount fields build one,
    // e.g. {"Type":"loot","Id":"coins","Amount":50}.
    var inventory = Inventory.FromJsonData(
                        JsonUtil.ExtractHashtable(ht, "Inventory")
                    );

    if (inventory == null)
    {
      var lootId = JsonUtil.ExtractString(ht, "Id", null);
      var amount = JsonUtil.ExtractInt(ht, "Amount", 0, true);
      inventory = new Inventory(lootId, amount);
    }
    return new LootReward(inventory, rc.Id, e);
  }

  private static IReward CreateGearReward(RewardConfig rc, Hashtable ht, EventContextIncome e)
  {
    var gearId = JsonUtil.ExtractString(ht, "Id");
    var gearConfig = Databases.GearDB.GetGearConfig(gearId);

    // The gear id must name a valid gear config, or no reward is made.
    if (gearConfig.IsValid())
    {
      var amount = JsonUtil.ExtractInt(ht, "Amount", 0);
      var randomMin = JsonUtil.ExtractInt(ht, "RandomMin", 0);
      var randomMax = JsonUtil.ExtractInt(ht, "RandomMax", 0);
      // A reversed range such as min 5 and max 2 is reset to 0 to 0 rather than swapped.
      if (randomMax < randomMin)
      {
        Debug.LogWarning("RandomMax must be bigger than RandomMin. Resetting values");
        randomMin = 0;
        randomMax = 0;
      }

      var fixedPowers = new List<GearPowerFactoryData>();
      // A missing FixPowers field gives an empty list. Entries that are not objects, or that lack
      // a GearPowerId, are skipped.
      var powersArray = JsonUtil.ExtractArrayList(ht, "FixPowers", new ArrayList());
      foreach (var powerData in powersArray)
      {
        var table = powerData as Hashtable;
        if (table != null)
        {
          var powerId = JsonUtil.ExtractString(table, "GearPowerId");
          if (!string.IsNullOrEmpty(powerId))
          {
            // Scale is -1 when the field is absent.
            var scale = JsonUtil.ExtractFloat(table, "Scale", -1f);
            fixedPowers.Add(new GearPowerFactoryData(powerId, scale));
          }
        }
      }

      return new GearReward(gearConfig, fixedPowers, new RandomRange(randomMin, randomMax), amount, rc.Id, e);
    }
    Debug.LogWarning("Reward " + rc.Id + " has an invalid gear id : " + gearId);
    return null;
  }

  private static IReward CreateListReward(RewardConfig rc, EventContextIncome e)
  {
    // Data that doesn't parse as an array returns null without a warning. Non-string or empty
    // entries are skipped, and ids that fail to build are logged and left out, so the list can end
    // up empty.
    var arrayList = MiniJsonExtensions.arrayListFromJson(rc.Data);

    if (arrayList != null)
    {
      var innerRewardList = new List<IReward>();

      foreach (var entry in arrayList)
      {
        var rewardId = entry as string;
        if (!string.IsNullOrEmpty(rewardId))
        {
          var innerReward = Create(rewardId, e);
          if (innerReward != null)
          {
            innerRewardList.Add(innerReward);
          }
          else
          {
            Debug.LogWarning("ListReward with id " + rc.Id + " contains an id which doesn't exist: " + rewardId);
          }
        }
      }

      return new ListReward(innerRewardList, rc.Id, e);
    }

    return null;
  }

  private static IReward CreateTableReward(RewardConfig rc, EventContextIncome e)
  {
    var arrayList = MiniJsonExtensions.arrayListFromJson(rc.Data);

    if (arrayList != null)
    {
      // A repeated Id keeps only its last weight. TableReward later drops ids that fail to build.
      var weightedIds = new Dictionary<string, int>();

      foreach (var entry in arrayList)
      {
        var row = entry as Hashtable;
        if (row != null)
        {
          var rewardId = JsonUtil.ExtractString(row, "Id");
          if (!string.IsNullOrEmpty(rewardId))
          {
            var weight = JsonUtil.ExtractInt(row, "Weight");
            weightedIds[rewardId] = weight;
          }
        }
      }

      return new TableReward(weightedIds, rc.Id, e);
    }

    return null;
  }

  private static IReward CreateCustomizationReward(RewardConfig rc, Hashtable ht, EventContextIncome e)
  {
    // A missing or unknown Rarity becomes Rarity.None.
    var rarityData = JsonUtil.ExtractString(ht, "Rarity", "None");
    var rarity = EnumUtil.Parse<Rarity>(rarityData, Rarity.None);

    var gearsToUnlock = Databases.GearDB.GetCustomizeGearConfigs(rarity);
    var weightedIds = new Dictionary<string, int>();
    foreach (var gearConfig in gearsToUnlock)
    {
      // These two character gear ids are excluded from the pool.
      if (gearConfig.Id == "gearCharacterHunter" || gearConfig.Id == "gearCharacterPenny")
      {
        continue;
      }
      var rewardId = gearConfig.GetRewardId();
      // Every eligible gear gets weight 1, so each has an equal chance of being picked.
      weightedIds[rewardId] = 1;
    }
    return new TableReward(weightedIds, rc.Id, e);
  }
}
