/*
 * Holds the loot table, parsed from tab-separated text into configs keyed by id. Alongside it are
 * the fixed ids of currencies, medals, tackle boxes and boosts that other code refers to.
 * ParseConfig replaces the whole table on each call, and GetLootConfig answers an unknown or null
 * id with a warning and LootConfig.Invalid. The static helpers need no parsed table: IsLootBox
 * recognises the three tackle box ids, and GetLootBoxRewardId builds the id of the reward a box
 * opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootDatabase : IDatabase
{
    // Each currency id, lower-cased, is part of its StatsType names (lootCoinsCollected, ...).
    public const string LOOT_CASH_ID = "lootCash";
    public const string LOOT_COIN_ID = "lootCoin";
    public const string LOOT_STAR_ID = "lootStar";
    public const string LOOT_XP_ID = "lootXP";
    public const string LOOT_TOURNAMENT_GOLD_ID = "lootTournamentGold";
    public const string LOOT_TOURNAMENT_SILVER_ID = "lootTournamentSilver";
    public const string LOOT_TOURNAMENT_BRONZE_ID = "lootTournamentBronze";
    public const string LOOT_TOURNAMENT_MEDAL_ID = "lootTournamentMedal";
    public const string LOOT_POWERUP_ZAP_ID = "lootPowerupZap";
    public const string LOOT_TACKLE_BOX_GOLD_ID = "lootTackleBoxGold";
    public const string LOOT_TACKLE_BOX_PLASTIC_ID = "lootTackleBoxPlastic";
    public const string LOOT_TACKLE_BOX_METAL_ID = "lootTackleBoxMetal";
    public const string LOOT_COIN_DOUBLER_ID = "lootCoinDoubler";
    public const string LOOT_MUSEUM_DOUBLE_ID = "lootMuseumDouble";

    public const string LOOTTYPE_TOURNAMENT = "tournament";

    private Dictionary<string, LootConfig> _lootDatabase = new Dictionary<string, LootConfig>();

    public string GetConfigName() { return "Loot"; }

    public void ParseConfig(string config)
    {
        _lootDatabase = new Dictionary<string, LootConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            // Rows with an empty Id are skipped, and a repeated Id keeps the last row.
            if (id != string.Empty)
            {
                _lootDatabase[id] = new LootConfig
                {
                    Id = id,
                    Type = csv.GetString(i, "Type"),
                    MaxInventory = csv.GetInt(i, "MaxInventory")
                };
            }
        }
    }

    public LootConfig GetLootConfig(string lootId)
    {
        if (lootId != null && _lootDatabase.ContainsKey(lootId))
        {
            return _lootDatabase[lootId];
        }

        Debug.LogWarning("Loot Database doesn't have configuration for lootId: " + lootId);
        return LootConfig.Invalid;
    }

    /// <summary>
    /// The tackle boxes are loot boxes; opening one gives the reward named by GetLootBoxRewardId.
    /// </summary>
    public static bool IsLootBox(string lootId)
    {
        // An exact, case-sensitive match on the three ids; any other loot is not a box.
        return lootId == LOOT_TACKLE_BOX_GOLD_ID || lootId == LOOT_TACKLE_BOX_PLASTIC_ID || lootId == LOOT_TACKLE_BOX_METAL_ID;
    }

    /// <summary>
    /// For example "lootTackleBoxGold" opens the reward "rewardLootTackleBoxGold".
    /// </summary>
    public static string GetLootBoxRewardId(string lootId)
    {
        // Builds the id for any loot id, without checking IsLootBox first.
        return "reward" + StringUtil.UppercaseFirst(lootId);
    }
}
