/*
 * Represents one entry a player holds in a tournament: either a custom one shared with friends, or
 * one tied to the tournament's bracket and schedule. It also derives the leaderboard the entry
 * scores on. Entries save to and load from a hashtable, which keeps only the tournament's Id and
 * looks the config up again on load. Rewards come from the config's tier for the final position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tournament entry for a leaderboard.
/// </summary>
public class TournamentEntry
{
    private TournamentConfig _tournamentConfig;
    private string _customName;

    /// <summary>
    /// Used only by FromJsonData, which sets every member through an initializer.
    /// </summary>
    private TournamentEntry()
    { }

    /// <summary>
    /// Starts a fresh entry with a new GUID as its UID. Custom entries built here count as the
    /// player's own.
    /// </summary>
    public TournamentEntry(TournamentConfig tc, TournamentType type, Mode mode, Price price)
    {
        _tournamentConfig = tc;
        Type = type;
        Mode = mode;
        Price = price;
        UID = Guid.NewGuid().ToString();
        UserCreated = type == TournamentType.custom;
        IsEntered = false;
    }

    /// <summary>
    /// Keeps the given UID so the entry lands on the same leaderboard, and never marks the entry as
    /// the player's own. CreateEmptyCopy relies on this.
    /// </summary>
    public TournamentEntry(TournamentConfig tc, TournamentType type, Mode mode, Price price, string uid)
    {
        _tournamentConfig = tc;
        Type = type;
        Mode = mode;
        Price = price;
        UID = uid;
        UserCreated = false;
        IsEntered = false;
    }

    public TournamentType Type { get; private set; }    

    public Mode Mode { get; private set; }

    public Price Price { get; private set; }

    public bool UserCreated { get; private set; }

    public string UID { get; private set; }

    public bool IsEntered { get; set; }

    public bool HasNewScore { get; set; }

    /// <summary>
    /// Entries the player created show the txt_you key instead of the stored name. ToJsonData saves
    /// the stored name, not this value.
    /// </summary>
    public string CustomName
    {
        get { return (UserCreated) ? "txt_you" : _customName; }
        set { _customName = value; }
    }

    #region Public
    /// <summary>
    /// Returns leaderboardID for entry.
    /// </summary>
    public string GetLeaderboardId(Tournament t)
    {
        // Custom entries get "<config Id>-<UID>", which everyone holding the same UID shares.
        // Other entries get "<config Id>-<BracketId>-" plus the schedule's string form, so each
        // bracket and each window has its own board, and t.ScheduledEvent must be set.
        string leaderboardId = _tournamentConfig.Id + "-";
        if (Type == TournamentType.custom)
        {
            leaderboardId += UID;
        }
        else
        {
            leaderboardId += _tournamentConfig.BracketId + "-";
            leaderboardId += t.ScheduledEvent.ToString();
        }

        return leaderboardId;
    }

    /// <summary>
    /// Build an entry from a hashtable.
    /// </summary>
    public static TournamentEntry FromJsonData(Hashtable data)
    {
        // The config is looked up by its saved Id, so an Id no longer in the database yields
        // TournamentConfig.Invalid. Missing fields take the defaults passed here.
        return new TournamentEntry
        {
            Type = EnumUtil.Parse<TournamentType>(JsonUtil.ExtractString(data, "Type", string.Empty), TournamentType.none),
            Mode = ModeFactory.Create(JsonUtil.ExtractHashtable(data, "Mode", new Hashtable())),
            UID = JsonUtil.ExtractString(data, "UID", string.Empty),
            Price = Price.FromJsonData(JsonUtil.ExtractHashtable(data, "Price", new Hashtable())),
            UserCreated = JsonUtil.ExtractBool(data, "UserCreated", false),
            IsEntered = JsonUtil.ExtractBool(data, "IsEntered", false),
            HasNewScore = JsonUtil.ExtractBool(data, "HasNewScore", false),
            _tournamentConfig = Databases.TournamentDB.GetTournamentConfig(JsonUtil.ExtractString(data, "TournamentId", string.Empty)),
            _customName = JsonUtil.ExtractString(data, "CustomName", string.Empty, false)
        };
    }

    /// <summary>
    /// Build JSon object from an entry.
    /// </summary>
    public Hashtable ToJsonData()
    {                
        Hashtable entry = new Hashtable();
        entry["Type"] = Type.ToString();
        entry["Price"] = Price.ToJsonData();
        entry["UID"] = UID;
        entry["UserCreated"] = UserCreated;
        entry["IsEntered"] = IsEntered;
        entry["HasNewScore"] = HasNewScore;
        // Mode is left out when it is null, and FromJsonData then hands ModeFactory an empty
        // table.
        if (Mode != null)
        {
            entry["Mode"] = Mode.ToJsonData();
        }
        entry["TournamentId"] = _tournamentConfig.Id;
        entry["CustomName"] = _customName;
        return entry;
    }

    /// <summary>
    /// Build an empty copy of an entry.
    /// </summary>
    public TournamentEntry CreateEmptyCopy()
    {
        // The copy keeps the config, type, mode, price and UID, but starts not entered, with no
        // new score and no stored name.
        return new TournamentEntry(_tournamentConfig, Type, Mode, Price, UID);
    }

    /// <summary>
    /// Returns null, after a warning, for an invalid tier or when no reward matches the tier's id.
    /// </summary>
    public IReward GetTierReward(TournamentTier tier)
    {
        if (tier.IsValid())
        {
            string rewardId = tier.GetTournamentRewardId(_tournamentConfig.Id);                                    
            IReward reward = RewardFactory.Create(rewardId, new EventContextIncomeTournament());
            if (reward != null)
            {
                return reward;
            }
            Debug.LogWarning(string.Format("Reward not found for Tier {0}  for {1}", rewardId, _tournamentConfig.Id));
        }        
        else
        {
            Debug.LogWarning(string.Format("No valid tier found for tournament {0}", _tournamentConfig.Id));
        }

        return null;
    }

    public IReward GetReward(long nbTotal, int position)
    {
        TournamentTier tier = _tournamentConfig.GetTier(nbTotal, position);        
        IReward tierReward = GetTierReward(tier);
        if (tierReward != null)
        {
            return tierReward;
        }
        // Falls back to an empty reward list, so callers never receive null.
        return new ListReward(new List<IReward>(), string.Empty, null);
    }
    #endregion
}
