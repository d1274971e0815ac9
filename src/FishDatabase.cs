/*
 * Parses the tab-separated fish table into configs keyed by Id, then answers lookups by id and by
 * location. ParseConfig rebuilds the whole map, skipping rows with a blank Id and letting a
 * repeated Id keep its later row. GetFishConfig never returns null: a null or unknown id logs a
 * warning and gets FishConfig.Invalid, which callers check with IsValid, as AquariumProfile does
 * when it loads fish.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishDatabase : IDatabase
{
    private Dictionary<string, FishConfig> _fishDatabase = new Dictionary<string, FishConfig>();

    public string GetConfigName() { return "Fish"; }

    /// <summary>
    /// LocationIds is a comma-separated list; the favourite food comes from FoodType and FoodRarity.
    /// </summary>
    public void ParseConfig(string config)
    {
        _fishDatabase = new Dictionary<string, FishConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            if (id != string.Empty)
            {
                // One WorldId feeds both the config and the fish's food.
                string worldId = csv.GetString(i, "WorldId");
                FishFood food = new FishFood(
                    EnumUtil.Parse<FoodType>(csv.GetString(i, "FoodType"), FoodType.invalid, true),
                    EnumUtil.Parse<Rarity>(csv.GetString(i, "FoodRarity"), Rarity.None, true),
                    worldId);

                // Each enum column has its own fallback, regular for Type and None for Rarity and
                // Element; lengths and masses default to 0, while the integer columns have no
                // default given.
                _fishDatabase[id] = new FishConfig
                {
                    Id = id,
                    Type = EnumUtil.Parse<FishType>(csv.GetString(i, "Type"), FishType.regular, true),
                    Rarity = EnumUtil.Parse<Rarity>(csv.GetString(i, "Rarity"), Rarity.None, true),
                    Element = EnumUtil.Parse<Element>(csv.GetString(i, "Element"), Element.None, true),
                    WorldId = worldId,
                    LocationIds = csv.GetList(i, "LocationIds"),
                    MinLength = csv.TryGetFloat(i, "MinLength", 0),
                    MaxLength = csv.TryGetFloat(i, "MaxLength", 0),
                    MinMass = csv.TryGetFloat(i, "MinMass", 0),
                    MaxMass = csv.TryGetFloat(i, "MaxMass", 0),
                    PowerMin = csv.GetInt(i, "PowerMin"),
                    BaseXP = csv.GetInt(i, "BaseXP"),
                    BasePrice = csv.GetInt(i, "BasePrice"),
                    Species = new FishSpecies(food)
                };
            }
        }
    }

    public FishConfig GetFishConfig(string fishId)
    {
        if (fishId != null && _fishDatabase.ContainsKey(fishId))
        {
            return _fishDatabase[fishId];
        }

        Debug.LogWarning("Fish Database doesn't have configuration for fishId: " + fishId);
        return FishConfig.Invalid;
    }

    /// <summary>
    /// The regular or the special fish living at a location, in table order.
    /// </summary>
    public List<FishConfig> GetLocationFishConfigs(string locationId, bool special)
    {
        List<FishConfig> list = new List<FishConfig>();
        // A linear scan over every fish that returns a new list on each call; an unknown location
        // gives an empty list.
        foreach (FishConfig fc in _fishDatabase.Values)
        {
            if (fc.IsSpecial() == special && fc.LocationIds.Contains(locationId))
            {
                list.Add(fc);
            }
        }
        return list;
    }
}
