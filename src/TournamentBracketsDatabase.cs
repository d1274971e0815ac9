/*
 * Loads bracket rows from tab-separated text into a dictionary keyed by Id and serves lookups by
 * Id, by row index, or as the whole set. ParseConfig must run before lookups find anything, and
 * each call replaces the dictionary. A missing Id or index yields TournamentBracketConfig.Invalid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tournament bracket database.  Reads tab-separated config and constructs an object.
/// </summary>
public class TournamentBracketsDatabase : IDatabase
{
    private Dictionary<string, TournamentBracketConfig> _tournamentBracketsDatabase = new Dictionary<string, TournamentBracketConfig>();

    #region Public
    public TournamentBracketsDatabase()
    {

    }

    public string GetConfigName()
    {
        return "TournamentBrackets";
    }

    public void ParseConfig(string config)
    {
        // A new dictionary replaces the old one rather than clearing it, so a Values collection
        // returned earlier keeps showing the old rows.
        _tournamentBracketsDatabase = new Dictionary<string, TournamentBracketConfig>();
        CSVData csv = new CSVData(config, '\t');
        for (int i = 0; i < csv.Count; i++)
        {            
            string id = csv.GetString(i, "Id");
            if (id != string.Empty)
            {
                // Index is the row position, and skipped rows are counted too, so the first row is
                // 0 and indexes can have gaps. A repeated Id keeps the later row.
                TournamentBracketConfig b = new TournamentBracketConfig
                {
                    Id = id,
                    EntryThreshold = csv.GetInt(i, "EntryThreshold"),
                    Index = i
                };
                _tournamentBracketsDatabase[id] = b;
            }
        }
    }

    public IEnumerable<TournamentBracketConfig> GetTournamentBracketConfigs()
    {
        return _tournamentBracketsDatabase.Values;
    }

    public TournamentBracketConfig GetTournamentBracketConfig(string bracketId)
    {
        if (_tournamentBracketsDatabase.ContainsKey(bracketId))
        {
            return _tournamentBracketsDatabase[bracketId];
        }

        Debug.LogWarning("Tournament bracket Database doesn't have configuration for bracketId: " + bracketId);
        return TournamentBracketConfig.Invalid;
    }

    /// <summary>
    /// Scans every bracket and keeps the last one whose Index matches, falling back to Invalid.
    /// RefreshProfile asks for the current Index + 1 to find the next bracket.
    /// </summary>
    public TournamentBracketConfig GetTournamentBracketConfig(int index)
    {
        TournamentBracketConfig retval = TournamentBracketConfig.Invalid;
        foreach (TournamentBracketConfig config in _tournamentBracketsDatabase.Values)
        {
            if (config.Index == index)
            {
                retval = config;
            }
        }

        return retval;
    }
    #endregion

}
