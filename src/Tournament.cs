/*
 * Models a tournament as a config, a scoring mode, a scheduled event and a list of entries: one
 * ranked entry when built from a config, plus custom ones added later. Entering an entry registers
 * the mode, so score changes are posted to every entered entry's leaderboard. After the event
 * expires, Claim reads the cached leaderboards to collect rewards. State round-trips through a
 * Hashtable via ToJsonData and FromData, and CompareTo orders tournaments by their scheduled
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public struct TournamentBracketConfig
{
    public string Id;
    public int EntryThreshold;
    public int Index;

    /// <summary>
    /// Sentinel value. IsValid compares Ids only, so any bracket whose Id is "invalid" counts as
    /// invalid.
    /// </summary>
    public static TournamentBracketConfig Invalid =  new TournamentBracketConfig { Id = "invalid" };

    public string GetTitleId()
    {
        return "txt_" + Id;
    }

    public bool IsValid()
    {
        return Id != Invalid.Id;
    }
}
	
public class Tournament : IComparable
{
    public Tournament()
    {
        Config = TournamentConfig.Invalid;
        Entries = new List<TournamentEntry>();
    }

    public Tournament(TournamentConfig config, Mode mode, ScheduledEvent se)
    {
        Config = config;
        Mode = mode;
        ScheduledEvent = se;
        Entries = new List<TournamentEntry>();
        // The ranked entry exists from construction, so EnterRanked and GetRankedEntry can find
        // it.
        Entries.Add(new TournamentEntry(Config, TournamentType.ranked, Mode, Config.GetPrice()));
    }

    public Tournament(Hashtable ht)
    {
        // FromData is virtual, so a subclass override runs before the subclass constructor body.
        FromData(ht);
    }

    public TournamentConfig Config
    {
        get;
        private set;
    }

    public Mode Mode
    {
        get;
        private set;
    }

    public ScheduledEvent ScheduledEvent
    {
        get;
        private set;
    }

    public List<TournamentEntry> Entries
    {
        get;
        private set;
    } 
        
    public bool IsClaimed
    {
        get;
        private set;
    }

    public bool IsEntered
    {
        // True when any entry, ranked or custom, has been entered.
        get { return Entries.Find(te => te.IsEntered) != null; }
    }

    public TournamentEntry GetRankedEntry()
    {
        return Entries.Find(te => te.Type == TournamentType.ranked);
    }

    public IEnumerable<TournamentEntry> GetCustomEntries()
    {
        return Entries.FindAll(te => te.Type == TournamentType.custom);
    }

    public bool IsEnteredRanked()
    {
        return Entries.Find(te => te.Type == TournamentType.ranked && te.IsEntered) != null;
    }
    
    public bool IsEnteredCustom(string uid)
    {
        return Entries.Find(te => te.UID == uid && te.IsEntered) != null;
    }

    public bool HasUserCreatedTournament()
    {
        return Entries.Find(te => te.UserCreated) != null;
    }

    public bool CanClaim()
    {
        // Every entry's leaderboard must already be cached, because Claim fails outright on any
        // missing one.
        foreach (TournamentEntry te in Entries)
        {
            if (!AutoSingleton<SocialManager>.Instance.Leaderboards.HasCachedRankedLeaderboard(te.GetLeaderboardId(this)))
            {
                return false; 
            }
        }

        // With no entries the loop passes, but IsEntered is false, so the result is false. A score
        // of 0 or less also blocks claiming.
        return IsEntered && !IsClaimed && ScheduledEvent.IsExpired() && Mode.GetScore() > 0;
    }

    protected virtual void FromData(Hashtable data)
    {
        // Missing keys fall back to empty values. The keys match those ToJsonData writes,
        // including ScheduleEvent for ScheduledEvent and IsRedeemed for IsClaimed.
        Config = Databases.TournamentDB.GetTournamentConfig(JsonUtil.ExtractString(data, "Id", string.Empty));
        Mode = ModeFactory.Create(JsonUtil.ExtractHashtable(data, "Mode", new Hashtable()));
        ScheduledEvent = global::ScheduledEvent.FromData(JsonUtil.ExtractHashtable(data, "ScheduleEvent", new Hashtable()));
        IsClaimed = JsonUtil.ExtractBool(data, "IsRedeemed", false);

        Entries = new List<TournamentEntry>();
        ArrayList entriesData = JsonUtil.ExtractArrayList(data, "Entries", new ArrayList());
        foreach (object e in entriesData)
        {
            // Items in Entries that are not Hashtables are skipped.
            Hashtable entryData = e as Hashtable;
            if (entryData != null)
            {
                Entries.Add(TournamentEntry.FromJsonData(entryData));
            }
        }
    }

    public virtual Hashtable ToJsonData()
    {
        Hashtable ht = new Hashtable();
        ht["Id"] = Config.Id;
        ht["Mode"] = Mode.ToJsonData();
        ht["ScheduleEvent"] = ScheduledEvent.ToJsonData();
        ht["IsRedeemed"] = IsClaimed;
        ArrayList entries = new ArrayList();
        Entries.ForEach(te => entries.Add(te.ToJsonData()));
        ht["Entries"] = entries;
        return ht;
    }
        
    public LocalizedText GetTitle()
    {
        // Falls back to the mode's title when the config's string key has no localization.
        string id = Config.GetTitleStringId();
        
        if (!LocalizationManager.HasKey(id))
        {
            return Mode.GetTitle();
        }

        return new LocalizedText(id);
    }

    public LocalizedText GetDescription()
    {
        // Same fallback as GetTitle, using the description key.
        string id = Config.GetDescriptionStringId();

        if (!LocalizationManager.HasKey(id))
        {
            return Mode.GetDescription();
        }

        return new LocalizedText(id);
    }

    public GameObject GetIcon()
    {
        if (Config.UseModeIcon)
        {
            return Mode.GetIcon();
        }
        return Config.GetIcon();
    }

    public void RegisterMode()
    {
        // The guard keeps the score handler from being subscribed twice. UnregisterMode undoes
        // both the subscription and Mode.Register.
        if (!_isRegistered)
        {
            GameEvents.ModeScoreChangedEvent += OnModeScoreChanged;

            Mode.Register();
            _isRegistered = true;
            GameEvents.OnModeRegistered(Mode);
        }
    }

    public void UnregisterMode()
    {
        if (_isRegistered)
        {
            GameEvents.ModeScoreChangedEvent -= OnModeScoreChanged;

            Mode.Unregister();
            _isRegistered = false;
        }
    }

    public void EnterRanked()
    {
        // Logs instead of entering when the ranked entry is already entered or is absent; the
        // default constructor adds none.
        if (!IsEnteredRanked())
        {
            TournamentEntry entry = Entries.Find(te => te.Type == TournamentType.ranked);
            
            if (entry != null)
            {
                EnterTournamentEntry(entry);
            }
            else
            {
                Debug.LogWarning(string.Format("Unable to enter ranked tournament : {0}", Config.Id));
            }
        }
        else
        {
            Debug.LogWarning(string.Format("Already registered to ranked tournament : {0}", Config.Id));
        }
    }

    public void EnterCustom(string uid)
    {
        if (!IsEnteredCustom(uid))
        {
            // Only an entry whose UID matches can be entered; an unknown uid logs a warning.
            TournamentEntry entry = Entries.Find(te => te.UID == uid);
            
            if (entry != null)
            {
                EnterTournamentEntry(entry);
            }
            else
            {
                Debug.LogWarning(string.Format("Unbale to enter custom tournament : {0}", uid));
            }
        }
        else
        {
            Debug.LogWarning(string.Format("Already registered to custom tournament : {0}", uid));
        }
    }

    public TournamentEntry CreateCustom()
    {
        // Refuses when any entry already has UserCreated set. Otherwise the new entry is added,
        // entered at once and returned; the refusal path returns null.
        if (!HasUserCreatedTournament())
        {
            TournamentEntry entry = new TournamentEntry(Config, TournamentType.custom, Mode, Config.GetPrice());
            AddTournamentEntry(entry);
            EnterTournamentEntry(entry);
            
            return entry;
        }

        Debug.LogWarning(string.Format("User already created a custom tournament : {0}", Config.Id));

        return null;
    }

    public void AddCustomEntry(TournamentEntry entry)
    {
        // Duplicate UIDs are rejected with a warning, so each custom entry is added at most once.
        if (Entries.Find(te => te.UID == entry.UID) == null)
        {
            AddTournamentEntry(entry);
        }
        else
        {
            Debug.LogWarning(string.Format("Tournament entry already created a custom tournament : {0}", entry.UID));   
        }
    }

    private void AddTournamentEntry(TournamentEntry entry)
    {
        Entries.Add(entry);
        // Added fires before Entered. An entry that arrives already entered gets its Entered event
        // here, but the mode is not registered by this path.
        GameEvents.OnTournamentEntryAdded(entry);

        if (entry.IsEntered)
        {
            GameEvents.OnTournamentEntryEntered(entry);
        }
    }

    private void EnterTournamentEntry(TournamentEntry entry)
    {
        if (!entry.IsEntered)
        {
            // The mode is registered before the flag is set, so score changes from now on reach
            // PostScore.
            RegisterMode();
            entry.IsEntered = true;
            GameEvents.OnTournamentEntryEntered(entry);
        }
    }

    private void OnModeScoreChanged(Mode mode, int score)
    {
        // Reference comparison: other tournaments' modes raise the same event and are ignored
        // here.
        if (Mode == mode)
        {
            PostScore();
        }
    }

    public void PostScore()
    {
        int score = Mode.GetScore();

        // Scores of 0 or less are never posted. Each entered entry gets the same score on its own
        // leaderboard and has HasNewScore set.
        if (score > 0 && IsEntered)
        {
            foreach (TournamentEntry te in Entries)
            {
                if (te.IsEntered)
                {
                    te.HasNewScore = true;
                    AutoSingleton<LeaderboardsManager>.Instance.PostRankedScore(te.GetLeaderboardId(this), score, Mode.BiggerIsBetter);
                    
                }
            }
        }
    }

    public void Claim()
    {
        // Runs only when unclaimed and there is at least one entry; otherwise only the warning is
        // logged.
        if (!IsClaimed && Entries.Count > 0)
        {
            List<IReward> rewards = new List<IReward>();

            foreach (TournamentEntry te in Entries)
            {
                LeaderboardRanked tournamentLeaderboard = AutoSingleton<SocialManager>.Instance.Leaderboards.GetCachedRankedLeaderboard(te.GetLeaderboardId(this), Mode.BiggerIsBetter);

                if (tournamentLeaderboard != null)
                {
                    // The player's row is found by matching the current credentials' Rid. Entries
                    // where the player has no row, or where GetReward returns null, add no reward.
                    LeaderboardRankedEntry ourEntry = tournamentLeaderboard.Entries.Find(le => le.ValnevexId == BackendCredentialsManager.CurrentCredentials.Rid);

                    if (ourEntry != null)
                    {
                        IReward reward = te.GetReward(tournamentLeaderboard.NbTotalEntries, ourEntry.Position);

                        if (reward != null)
                        {
                            rewards.Add(reward);
                        }
                    }
                }
                else
                {
                    // One uncached leaderboard aborts the whole claim: IsClaimed stays false and
                    // the rewards gathered so far are dropped, so Claim can be called again.
                    GameEvents.OnTournamentClaimFailed(this);
                    return;
                }
            }

            IsClaimed = true;
            GameEvents.OnTournamentClaimed(this, rewards);
        }
        else
        {
            Debug.LogWarning(string.Format("Tournament already redeemed : {0}", Config.Id));
        }
    }

    public int CompareTo(object obj)
    {
        // obj must be a Tournament; the cast throws otherwise.
        Tournament other = (Tournament)obj;

        bool thisExpired = ScheduledEvent.IsExpired();
        bool otherExpired = other.ScheduledEvent.IsExpired();
        
        // When both are expired, the order follows the scheduled events' own comparison. In every
        // other case it is reversed, e.g. a live tournament compared with an expired one.
        if (thisExpired && otherExpired)
        {
            return ScheduledEvent.CompareTo(other.ScheduledEvent);
        }
        else
        {
            return other.ScheduledEvent.CompareTo(ScheduledEvent);
        }
    }

    /// <summary>
    /// Set by RegisterMode and cleared by UnregisterMode. ToJsonData does not save it, so a loaded
    /// tournament starts unregistered.
    /// </summary>
    private bool _isRegistered;
}
