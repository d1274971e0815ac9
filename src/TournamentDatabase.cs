/*
 * Loads enabled tournament rows from tab-separated text into a dictionary keyed by Id. It converts
 * their dates to UTC and reads up to five tier portion columns into an ordered tier list. Lookups
 * by Id return TournamentConfig.Invalid with a warning when the Id is absent, and each ParseConfig
 * call replaces the whole set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tournament database. Reads tab-separated config and constructs an object.
/// </summary>
public class TournamentDatabase : IDatabase
{
    private Dictionary<string, TournamentConfig> _tournamentDatabase = new Dictionary<string, TournamentConfig>();

    #region Public
    public TournamentDatabase()
    {

    }

    public string GetConfigName()
    {
        return "Tournament";
    }

    public void ParseConfig(string configText)
    {
        _tournamentDatabase = new Dictionary<string, TournamentConfig>();
        CSVData csv = new CSVData(configText, '\t');
        for (int i = 0; i < csv.Count; i++)
        {
            bool enabled = csv.GetBool(i, "Enabled");
            if (enabled == true)
            {
                string id = csv.GetString(i, "Id");
                if (id != string.Empty)
                {
                    // StartDate is given DateTime.MaxValue and EndDate DateTime.MinValue as the
                    // SafeParse fallbacks. Repeat defaults to 0, which GetScheduledEvent reads as
                    // no repetition.
                    TournamentConfig config = new TournamentConfig
                    {
                        Id = id,
                        ModeId = csv.GetString(i, "ModeId"),
                        BracketId = csv.GetString(i, "BracketId"),
                        UseModeIcon = csv.GetBool(i, "UseModeIcon"),
                        StartDate = TimeUtil.SafeParse(csv.GetString(i, "StartDate"), DateTime.MaxValue).ToUniversalTime(),
                        EndDate = TimeUtil.SafeParse(csv.GetString(i, "EndDate"), DateTime.MinValue).ToUniversalTime(),
                        Duration = csv.GetInt(i, "Duration"),
                        Repeat = csv.TryGetInt(i, "Repeat", 0),
                        PriceLootId = csv.GetString(i, "PriceLootId"),
                        PriceAmount = csv.GetInt(i, "PriceAmount"),
                    };
                    config.Tiers = new List<TournamentTier>();
                    float total = 0;
                    // Reads Tier1 to Tier5 in order and stops at the first zero portion, including
                    // the 0 default passed for an absent column, so any columns after a gap are
                    // ignored. A tier is marked last once the running total reaches 1. For
                    // example, 0.25, 0.25 and 0.5 give totals of 0.25, 0.5 and 1, so only the
                    // third tier is last. If the total never reaches 1, no tier is last.
                    for (int tier = 1; tier <= 5; tier++)
                    {
                        float portion = csv.TryGetFloat(i, "Tier" + tier, 0);
                        total += portion;
                        // A total above 1 only logs a warning; the tier is still added.
                        if (total > 1)
                        {
                            Debug.LogWarning(string.Format("Tournament tier portions is highed than 100% : {0}", config.Id));

                        }
                        if (portion == 0)
                        {
                            break;
                        }
                        config.Tiers.Add(new TournamentTier(tier, portion, total >= 1));
                    }

                    // A repeated Id overwrites the earlier row.
                    _tournamentDatabase[id] = config;
                }
            }
        }
    }

    public IEnumerable<TournamentConfig> GetTournamentConfigs()
    {
        return _tournamentDatabase.Values;
    }

    public TournamentConfig GetTournamentConfig(string tournamentId)
    {
        if (_tournamentDatabase.ContainsKey(tournamentId))
        {
            return _tournamentDatabase[tournamentId];
        }

        Debug.LogWarning("Tournament Database doesn't have configuration for tournamentId: " + tournamentId);
        return TournamentConfig.Invalid;
    }
    #endregion
}
