/*
 * Holds the gear table, parsed from tab-separated text into configs keyed by id, and answers
 * lookups over it. ParseConfig replaces the whole table on every call, and each row with an Id
 * becomes a GearConfig whose two prices are built by ReadPrice. A lookup of an unknown or null id
 * logs a warning and returns GearConfig.Invalid rather than null. GetNextGearConfig walks the
 * tiers through NextId with that same lookup. The filtered queries return new lists, while
 * GetGearConfigs returns the dictionary's live values.
 */
using System.Collections.Generic;
using UnityEngine;

public class GearDatabase : IDatabase
{
    private Dictionary<string, GearConfig> _gearDatabase = new Dictionary<string, GearConfig>();

    public string GetConfigName() { return "Gear"; }

    /// <summary>
    /// Prices come from PriceLootId/PriceAmount and UpgradeLootId/UpgradeAmount (none without a
    /// loot id); NextId names the next tier; Default marks the gear every player starts with.
    /// </summary>
    public void ParseConfig(string config)
    {
        _gearDatabase = new Dictionary<string, GearConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            // Rows with an empty Id are skipped, and a repeated Id overwrites the earlier row.
            if (id != string.Empty)
            {
                _gearDatabase[id] = new GearConfig
                {
                    Id = id,
                    Type = EnumUtil.Parse<GearType>(csv.GetString(i, "Type"), GearType.invalid, true),
                    Rarity = EnumUtil.Parse<Rarity>(csv.GetString(i, "Rarity"), Rarity.None, true),
                    RequiredLevel = csv.GetInt(i, "RequiredLevel"),
                    MaxQuantity = csv.GetInt(i, "MaxQuantity"),
                    WorldId = csv.GetString(i, "WorldId"),
                    Price = ReadPrice(csv, i, "PriceLootId", "PriceAmount"),
                    UpgradePrice = ReadPrice(csv, i, "UpgradeLootId", "UpgradeAmount"),
                    MaxUpgradeLevel = csv.GetInt(i, "MaxUpgradeLevel"),
                    NextId = csv.GetString(i, "NextId"),
                    Default = csv.GetBool(i, "Default")
                };
            }
        }
    }

    private static Price ReadPrice(CSVData csv, int row, string lootColumn, string amountColumn)
    {
        string lootId = csv.GetString(row, lootColumn);
        // An empty loot id means no price, so Price and UpgradePrice can be null, and in that case
        // the amount column is not read.
        return lootId == string.Empty ? null : new Price(lootId, csv.GetInt(row, amountColumn));
    }

    public GearConfig GetGearConfig(string gearId)
    {
        if (gearId != null && _gearDatabase.ContainsKey(gearId))
        {
            return _gearDatabase[gearId];
        }

        Debug.LogWarning("Gear Database doesn't have configuration for gearId: " + gearId);
        return GearConfig.Invalid;
    }

    public IEnumerable<GearConfig> GetGearConfigs()
    {
        // The view stays tied to the dictionary it came from; a later ParseConfig builds a new
        // dictionary, so an old view keeps the old rows.
        return _gearDatabase.Values;
    }

    public List<GearConfig> GetCustomizeGearConfigs(GearType type)
    {
        return FindAll(gc => gc.IsCustomization() && gc.Type == type);
    }

    public IEnumerable<GearConfig> GetCustomizeGearConfigs(Rarity rarity)
    {
        return FindAll(gc => gc.IsCustomization() && gc.Rarity == rarity);
    }

    /// <summary>
    /// The first default gear of each type, what a player without gear shows.
    /// </summary>
    public List<GearConfig> GetDefaultGearItems()
    {
        List<GearConfig> list = new List<GearConfig>();
        foreach (GearConfig gc in _gearDatabase.Values)
        {
            // Dictionary order decides which default wins when two share a type; any later default
            // of that type is skipped.
            if (gc.Default && !list.Exists(d => d.Type == gc.Type))
            {
                list.Add(gc);
            }
        }
        return list;
    }

    public bool IsDefaultCustomization(GearConfig config)
    {
        return config.IsCustomization() && config.Default;
    }

    /// <summary>
    /// The next tier of the gear; Invalid for the last one.
    /// </summary>
    public GearConfig GetNextGearConfig(GearConfig config)
    {
        // An empty NextId gives Invalid without a warning, while a NextId missing from the table
        // logs one through GetGearConfig.
        return string.IsNullOrEmpty(config.NextId) ? GearConfig.Invalid : GetGearConfig(config.NextId);
    }

    private List<GearConfig> FindAll(System.Predicate<GearConfig> match)
    {
        // Values has no FindAll, hence the copy; each call returns a new list.
        return new List<GearConfig>(_gearDatabase.Values).FindAll(match);
    }
}
