/*
 * Builds an ordered list of world settings from a tab-separated table and looks worlds up by their
 * id. ParseConfig replaces the whole list on every call, so the getters see only the latest table.
 * Before any call the list is empty, and every lookup falls back to WorldConfig.Invalid.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldDatabase : IDatabase
{
    // Kept in table order, the order of the world map pages.
    private List<WorldConfig> _worlds = new List<WorldConfig>();

    public string GetConfigName() { return "World"; }

    public void ParseConfig(string config)
    {
        _worlds = new List<WorldConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            // Rows with an empty Id cell are skipped, so they neither add a world nor replace an
            // earlier one.
            if (id != string.Empty)
            {
                WorldConfig wc = new WorldConfig
                {
                    Id = id,
                    Menu = csv.GetString(i, "Menu"),
                    HasFishbook = csv.GetBool(i, "HasFishbook"),
                    TimeOffset = csv.TryGetFloat(i, "TimeOffset", 0)
                };

                // A repeated id replaces the earlier row in its place.
                int index = _worlds.FindIndex(w => w.Id == id);
                if (index >= 0)
                {
                    _worlds[index] = wc;
                }
                else
                {
                    _worlds.Add(wc);
                }
            }
        }
    }

    public IEnumerable<WorldConfig> GetWorldConfigs()
    {
        return _worlds;
    }

    public WorldConfig GetWorldConfig(string worldId)
    {
        int index = _worlds.FindIndex(w => w.Id == worldId);
        if (index >= 0)
        {
            return _worlds[index];
        }

        Debug.LogWarning("World Database doesn't have configuration for worldId: " + worldId);
        // An unknown id logs a warning and returns WorldConfig.Invalid, never null, so callers
        // compare against Invalid rather than checking for null.
        return WorldConfig.Invalid;
    }
}
