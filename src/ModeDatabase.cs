/*
 * Loads mode configs from tab-separated text into a dictionary keyed by mode id and serves lookups
 * that fall back to ModeConfig.Invalid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModeDatabase : IDatabase
{
    private Dictionary<string, ModeConfig> _modeDatabase = new Dictionary<string, ModeConfig>();

    public string GetConfigName() { return "Mode"; }

    public void ParseConfig(string config)
    {
        // Each parse replaces the whole dictionary, so modes from an earlier config do not remain.
        _modeDatabase = new Dictionary<string, ModeConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            string id = csv.GetString(i, "Id");
            // Rows with an empty Id are skipped.
            if (id != string.Empty)
            {
                ModeConfig mc = new ModeConfig
                {
                    Id = id,
                    Type = EnumUtil.Parse<ModeType>(csv.GetString(i, "Type"), ModeType.invalid, true),
                    LocationId = csv.GetString(i, "LocationId"),
                    FishId = csv.GetString(i, "FishId")
                };

                // The indexer is used, so when an id appears again the later row replaces the
                // earlier one.
                _modeDatabase[id] = mc;
            }
        }
    }

    public IEnumerable<ModeConfig> GetModeConfigs()
    {
        return _modeDatabase.Values;
    }

    public ModeConfig GetModeConfig(string modeId)
    {
        if (_modeDatabase.ContainsKey(modeId))
        {
            return _modeDatabase[modeId];
        }

        // A missing id logs a warning and returns the Invalid config instead of throwing.
        Debug.LogWarning("Mode Database doesn't have configuration for modeId: " + modeId);
        return ModeConfig.Invalid;
    }
}
