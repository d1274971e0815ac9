/*
 * Runs the player's tournaments across scene loads. It keeps the current set in step with the
 * configured schedules, reacts to expiry timers, reconciles local and leaderboard scores, and
 * computes the player's bracket from medal loot. Startup and cloud profile loads register timers
 * for current tournaments and then add newly active ones. Each timer's expiry refreshes that
 * tournament's leaderboards and removes it from the current set. Events hooked in OnEnable drive
 * mode registration on location changes, profile refresh on loot changes, score sync on
 * leaderboard updates, and friends' custom entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manage tournaments.  Create/Enter/ScoreDetect ranking changes/Send prizes.
/// </summary>
public class TournamentManager : AutoSingleton<TournamentManager>
{
    /// <summary>
    /// Starts invalid so that the first GetProfile call computes it. RefreshProfile replaces it
    /// whenever tournament loot changes or a cloud profile loads.
    /// </summary>
    private TournamentProfile _profile = TournamentProfile.Invalid;
    /// <summary>
    /// Holds the timers this class registered with TimerManager so they can be unregistered on
    /// destroy or reload. A timer is dropped from the list once it fires.
    /// </summary>
    private List<Timer> _timers;

    #region Public
    /// <summary>
    /// Order matters here. Timers are registered for tournaments already current, then
    /// RefreshTournaments adds only configs not yet current and registers their timers, so no
    /// tournament gets two timers. No change events are raised at startup.
    /// </summary>
    protected override void OnStart()
    {
        DontDestroyOnLoad(gameObject);
        _timers = new List<Timer>();

        RegisterTimers();
        RefreshTournaments(false);
        UpdatePastTournaments();    
    }

    /// <summary>
    /// Updates only unclaimed past tournaments, one leaderboard per entry, in the mode's score
    /// direction.
    /// </summary>
    private void UpdatePastTournaments()
    {
        foreach(Tournament tPast in Player.Current.Tournaments.GetPastTournaments())
        {
            if(!tPast.IsClaimed)
            {
                foreach(TournamentEntry entry in tPast.Entries)
                {
                    string leaderboardId = entry.GetLeaderboardId(tPast);
                    AutoSingleton<SocialManager>.Instance.Leaderboards.UpdateScores(leaderboardId, tPast.Mode.BiggerIsBetter);
                }                
            }
        }
    }

    protected override void OnDestroy()
    {
        UnregisterTimers();
        UnregisterModes();
    }

    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so adding a handler means adding
    /// both lines.
    /// </summary>
    void OnEnable()
    {
        GameEvents.TournamentFriendCreatedEvent += OnFriendCustomTournamentCreated;
        GameEvents.TournamentScoreBeatenEvent += OnScoreBeaten;

        GameEvents.InventoryChangedEvent += OnInventoryChanged;
        GameEvents.GameplayLocationLoadedEvent += OnLocationLoaded;
        GameEvents.GameplayLocationLeftEvent += OnLocationLeft;

        SystemEvents.LeaderboardRankedUpdatedEvent += OnLeaderboardUpdated;
        SystemEvents.ScheduleNotificationsEvent += OnScheduleNotifications;

        BackendEvents.CloudProfileLoadedEvent += OnGameLoaded;
    }

    void OnDisable()
    {
        GameEvents.TournamentFriendCreatedEvent -= OnFriendCustomTournamentCreated;
        GameEvents.TournamentScoreBeatenEvent -= OnScoreBeaten;

        GameEvents.InventoryChangedEvent -= OnInventoryChanged;
        GameEvents.GameplayLocationLoadedEvent -= OnLocationLoaded;
        GameEvents.GameplayLocationLeftEvent -= OnLocationLeft;

        SystemEvents.LeaderboardRankedUpdatedEvent -= OnLeaderboardUpdated;
        SystemEvents.ScheduleNotificationsEvent -= OnScheduleNotifications;

        BackendEvents.CloudProfileLoadedEvent -= OnGameLoaded;
    }

    private void OnLocationLoaded(GameplayLocation location)
    {
        RegisterModes();
    }

    private void OnLocationLeft(GameplayLocation location)
    {
        UnregisterModes();
    }

    /// <summary>
    /// A friend's custom entry is added only while its schedule is unexpired and only if the player
    /// has that tournament current. Otherwise it is ignored.
    /// </summary>
    private void OnFriendCustomTournamentCreated(DateTime timestamp, FriendTournamentContextData context)
    {        
        if(!context.ScheduleEvent.IsExpired())  // in time only
        {            
            Tournament t = Player.Current.Tournaments.GetCurrentTournament(context.TournamentId);
            if(t != null)
            {
                t.AddCustomEntry(context.Entry);
            }
        }
    }

    /// <summary>
    /// Only tournament loot can change the rating, which is built from medal counts, so other
    /// inventories are skipped.
    /// </summary>
    private void OnInventoryChanged(Inventory inv, int delta, EventContext e)
    {
        if(inv.LootType.Equals(LootDatabase.LOOTTYPE_TOURNAMENT))
        {
            RefreshProfile();
        }
    }

    /// <summary>
    /// Past tournaments are checked too, because their boards are refreshed at startup and on
    /// expiry.
    /// </summary>
    private void OnLeaderboardUpdated(LeaderboardRanked leaderboard)
    {
        CheckLeaderboards(Player.Current.Tournaments.GetCurrentTournaments().Values, leaderboard);
        CheckLeaderboards(Player.Current.Tournaments.GetPastTournaments(), leaderboard);
    }

    /// <summary>
    /// Only the ranked entry's leaderboard id is matched, so updates for boards of other entries do
    /// nothing here.
    /// </summary>
    private void CheckLeaderboards(IEnumerable<Tournament> tournaments, LeaderboardRanked leaderboard)
    {
        foreach (Tournament t in tournaments)
        {
            TournamentEntry entry = t.GetRankedEntry();
            if (entry.GetLeaderboardId(t) == leaderboard.LeaderboardId)
            {
                SyncLocalScore(t, leaderboard);
                CheckForNotifications(t, leaderboard);
            }
        }
    }

    /// <summary>
    /// The player's row is found by their id. If there is no row, or the local score is better, the
    /// local score is posted. If the server score is better, it overwrites the local one; equal
    /// scores change nothing. For example, when bigger is better, a local 120 against a server 100
    /// is posted, while a local 90 is replaced by 100.
    /// </summary>
    private void SyncLocalScore(Tournament t, LeaderboardRanked leaderboard)
    {
        // Server and local scores are reconciled in whichever direction is better for the mode.
        LeaderboardRankedEntry local = leaderboard.Entries.Find(e => e.ValnevexId == AutoSingleton<BackendManager>.Instance.Credentials.GetValnevexId());
        if (local == null ||                                                // we didn't send score to server yet
            (local != null && IsBetter(t.Mode, t.Mode.GetScore(), local.Score)))   // local score is better than server
        {
            t.PostScore();
        }
        else if (local != null && IsBetter(t.Mode, local.Score, t.Mode.GetScore()))   // server score is better
        {
            t.Mode.OverwriteScore(local.Score);
        }
    }

    /// <summary>
    /// Whether score ranks ahead of other in the mode's direction; a score of 0 is no score yet.
    /// </summary>
    private static bool IsBetter(Mode mode, float score, float other)
    {
        // When smaller is better, 45 beats both 50 and 0, while 0 beats nothing. So IsBetter(45,
        // 0) is true and IsBetter(0, 50) is false.
        return mode.BiggerIsBetter ? score > other : score > 0 && (other == 0 || score < other);
    }

    /// <summary>
    /// Acts only when the ranked entry is flagged with a new score. If the player now holds
    /// position 1 and the second row's score beats the player's previous score, meaning the player
    /// just passed that person, the runner-up gets a push in their own language. Entries[1] is
    /// taken as the runner-up, so rows are expected in rank order. The flag is cleared either way,
    /// so each score notifies at most once.
    /// </summary>
    private void CheckForNotifications(Tournament t, LeaderboardRanked leaderboard)
    {
        TournamentEntry e = t.GetRankedEntry();
        if (e.HasNewScore)
        {
            if (leaderboard.Entries.Count > 1)
            {
                LeaderboardRankedEntry localEntry = leaderboard.Entries.Find(l => l.ValnevexId == AutoSingleton<BackendManager>.Instance.Credentials.GetValnevexId());
                LeaderboardRankedEntry second = leaderboard.Entries[1];
                if (localEntry != null && localEntry.RealPosition == 1 && IsBetter(t.Mode, second.Score, t.Mode.GetPreviousScore()))
                {
                    TournamentScoreContextData context;
                    // The context names the recipient, the player's username and the board.
                    context.ValnevexId = second.ValnevexId;
                    context.DisplayName = AutoSingleton<BackendManager>.Instance.Credentials.GetUsername();
                    context.LeaderboardId = t.GetRankedEntry().GetLeaderboardId(t);

                    string title = LocalizationManager.GetString("txt_tournamentScoreBeatenTitle", second.Language);
                    string descr = LocalizationManager.GetString("txt_tournamentScoreBeatenPushDescr", second.Language);
                    string tournamentName = t.GetTitle().ToString(second.Language);

                    PushNotificationQuery pnQuery = new PushNotificationQuery(BackendMessageType.tournamentScore, second.ValnevexId, string.Format(title, tournamentName), string.Format(descr, AutoSingleton<BackendManager>.Instance.Credentials.GetUsername(), tournamentName), context.ToJsonData());
                    BackendNotificationsApiClient.Push(pnQuery, () => { }, (string error) => { });                    
                }
            }
            e.HasNewScore = false;
        }
    }

    /// <summary>
    /// Only entered tournaments have modes registered. This runs when a gameplay location loads and
    /// is undone when the location is left or this object is destroyed.
    /// </summary>
    private void RegisterModes()
    {
        foreach(Tournament t in Player.Current.Tournaments.GetCurrentTournaments().Values)
        {
            if(t.IsEntered)
            {
                t.RegisterMode();
            }
        }
    }

    private void UnregisterModes()
    {
        foreach(Tournament t in Player.Current.Tournaments.GetCurrentTournaments().Values)
        {
            if(t.IsEntered)
            {
                t.UnregisterMode();
            }
        }
    }

    private void RegisterTimers()
    {
        foreach(Tournament t in Player.Current.Tournaments.GetCurrentTournaments().Values)
        {
            RegisterTournamentTimer(t);            
        }
    }

    /// <summary>
    /// Tournaments whose schedule yields no timer get none. The callback captures t so the expiry
    /// handler knows which tournament ended.
    /// </summary>
    private void RegisterTournamentTimer(Tournament t)
    {
        Timer timer = t.ScheduledEvent.GetTimer();
        if (timer != null)
        {
            AutoSingleton<TimerManager>.Instance.RegisterTimer(timer, expiredTimer => OnTournamentExpiration(t, expiredTimer));
            _timers.Add(timer);
        }
    }

    /// <summary>
    /// TimerManager is touched only if it exists, which matters during teardown; the list is
    /// cleared either way.
    /// </summary>
    private void UnregisterTimers()
    {
        if(AutoSingleton<TimerManager>.IsCreated())
        {
            foreach (Timer timer in _timers)
            {
                AutoSingleton<TimerManager>.Instance.UnregisterTimer(timer);
            }
        }       
        _timers.Clear();
    }

    /// <summary>
    /// A loaded profile can carry a different current set, so timers are rebuilt against it before
    /// the list is refreshed and the bracket recomputed.
    /// </summary>
    private void OnGameLoaded(bool isNew)
    {
        UnregisterTimers();
        RegisterTimers();
        RefreshTournaments(false);
        RefreshProfile();
    }

    /// <summary>
    /// The push context carries the board id. When it matches one of the player's tournaments, all
    /// of that tournament's boards are refreshed.
    /// </summary>
    void OnScoreBeaten(DateTime time, TournamentScoreContextData context)
    {        
        Tournament t = Player.Current.Tournaments.GetTournamentFromLeaderboardId(context.LeaderboardId);  
        if(t != null)
        {
            RefreshLeaderboards(t);        
        }
    }
    #endregion

    #region Timers
    /// <summary>
    /// Works in two passes: it removes expired tournaments, then adds every config whose window is
    /// active now and that is not already current. Events are raised only when notifyChanges is
    /// true, which the expiry timer passes and startup and profile loads do not.
    /// </summary>
    private void RefreshTournaments(bool notifyChanges)
    {
        IDictionary<string, Tournament> current = Player.Current.Tournaments.GetCurrentTournaments();

        // Verify if some tournaments has expired in current list
        List<Tournament> expiredTournaments = new List<Tournament>();
        foreach (Tournament t in current.Values)
        {
            if(t.ScheduledEvent != null)
            { 
                if (t.ScheduledEvent.IsExpired())
                {
                    expiredTournaments.Add(t);
                }
                else if(!t.ScheduledEvent.IsActive())
                {
                    Debug.LogWarning("Tournament is not active yet but still is in current tournament");
                }
            }
        }
        // Expired tournaments are gathered first and removed after the scan, so current is not
        // changed while it is being enumerated.
        if (expiredTournaments.Count > 0)
        {
            foreach(Tournament t in expiredTournaments)
            {
                Player.Current.Tournaments.RemoveCurrentTournament(t.Config.Id);
                t.UnregisterMode();
            }
            if(notifyChanges)
            {
                GameEvents.OnTournamentsExpired(expiredTournaments);
            }
        }

        // Verify if new tournaments are available
        List<Tournament> availableTournaments = new List<Tournament>();
        foreach (TournamentConfig config in Databases.TournamentDB.GetTournamentConfigs())
        {
            TournamentProfile profile = GetProfile();
            ScheduledEvent schedule = config.GetScheduledEvent();
            // A config with no BracketId is open to every bracket; otherwise it must match the
            // player's bracket Id.
            if (!current.ContainsKey(config.Id) &&
                schedule != null &&
                schedule.IsActive() && 
                (profile.TournamentBracket.Id == config.BracketId || string.IsNullOrEmpty(config.BracketId)))
            {                                
                Tournament t = TournamentFactory.Create(config);
                if (t != null)
                {
                    availableTournaments.Add(t);
                    Player.Current.Tournaments.AddCurrentTournament(t);
                    RegisterTournamentTimer(t);
                }
            }
        }
        if (availableTournaments.Count > 0 && notifyChanges)
        {
            GameEvents.OnTournamentsAvailable(availableTournaments);
        }
    }
    #endregion

    #region Profile
    /// <summary>
    /// Computes the profile lazily on first use and returns the cached value after that.
    /// </summary>
    public TournamentProfile GetProfile()
    {
        if (!_profile.IsValid())
        {
            RefreshProfile();
        }
        return _profile;
    }

    private void RefreshProfile()
    {
        // The rating weights gold at 10, silver at 5, bronze at 3 and other medals at 1. For
        // example, 2 gold, 1 silver and 4 medals give 20 + 5 + 4 = 29.
        int score = Player.Current.Loot.Get(LootDatabase.LOOT_TOURNAMENT_GOLD_ID).Amount * 10;
        score += Player.Current.Loot.Get(LootDatabase.LOOT_TOURNAMENT_SILVER_ID).Amount * 5;
        score += Player.Current.Loot.Get(LootDatabase.LOOT_TOURNAMENT_BRONZE_ID).Amount * 3;
        score += Player.Current.Loot.Get(LootDatabase.LOOT_TOURNAMENT_MEDAL_ID).Amount;

        TournamentBracketConfig current = TournamentBracketConfig.Invalid;
        // Keeps the last bracket whose threshold the rating reaches and stops at the first one it
        // does not reach. The bracket at Index 0 is accepted even below its threshold, so a low
        // rating still lands in it. This expects brackets in ascending threshold order; for
        // example, thresholds 0, 25 and 60 with a rating of 29 pick 25.
        foreach (TournamentBracketConfig b in Databases.TournamentBracketsDB.GetTournamentBracketConfigs())
        {
            if (score < b.EntryThreshold && b.Index > 0)                        // if score is smaller than next bracket and first bracket is disqualified, default to previous bracket
            {
                break;
            }
            current = b;
        }

        // Progress is where the rating sits between this bracket's threshold and the next one. For
        // example, 29 between 25 and 60 gives 4 / 35, about 0.11. With no next bracket it stays 1.
        float progress = 1;
        TournamentBracketConfig next = Databases.TournamentBracketsDB.GetTournamentBracketConfig(current.Index + 1);
        if (next.IsValid())
        {
            progress = Mathf.InverseLerp(current.EntryThreshold, next.EntryThreshold, score);
        }

        _profile = new TournamentProfile(current, next, score, progress);
        GameEvents.OnTournamentProfileChanged(_profile);
    }
    #endregion  

    #region Public API
    /// <summary>
    /// Charges the price first. On success it makes the creator's custom entry and sends every
    /// friend an empty copy with the same UID, so they all share one board. The copy carries the
    /// creator's display name, while the creator sees their own entry as txt_you.
    /// </summary>
    public void CreateCustomTournament(Tournament t, Action onFailure)
    {        
        Action confirm = () =>
        {
            TournamentEntry e = t.CreateCustom();
            if (e != null)
            {
                FriendTournamentContextData context;
                context.ValnevexId = BackendCredentialsManager.CurrentCredentials.Rid;
                context.DisplayName = AutoSingleton<BackendManager>.Instance.Credentials.GetUsername();
                context.TournamentId = t.Config.Id;
                context.ScheduleEvent = t.ScheduledEvent;
                context.Entry = e.CreateEmptyCopy();
                context.Entry.CustomName = context.DisplayName;

                List<string> friendsIds = new List<string>();
                AutoSingleton<SocialManager>.Instance.Friends.GetFriends().ForEach(f => friendsIds.Add(f.ValnevexId));

                BackendNotificationsApiClient.PushMessage(new PushNotificationQuery(BackendMessageType.friendTournament, friendsIds, context.ToJsonData()), () => { }, (string error) => { });                
            }
        };
        PurchaseHelper.TryExpense(t.Config.GetPrice(), confirm, onFailure, new EventContextExpenseTournamentEntry(t.Config));
    }

    public void EnterCustomTournament(Tournament t, string uid, Action onFailure)
    {
        PurchaseHelper.TryExpense(t.Config.GetPrice(), () => t.EnterCustom(uid), onFailure, new EventContextExpenseTournamentEntry(t.Config));
    }

    /// <summary>
    /// onSuccess may be null; it runs right after EnterRanked, inside the same callback.
    /// </summary>
    public void EnterRankedTournament(Tournament t, Action onSuccess, Action onFailure)
    {
        PurchaseHelper.TryExpense(t.Config.GetPrice(), () => { t.EnterRanked(); if (onSuccess != null) { onSuccess(); } }, onFailure, new EventContextExpenseTournamentEntry(t.Config));
    }

    /// <summary>
    /// Does nothing until the schedule has expired.
    /// </summary>
    public void ClaimTournamentReward(Tournament t)
    {
        if (t.ScheduledEvent.IsExpired())       // Can't claim a tournament reward until the end of the tournament period
        {
            t.Claim();
        }
    }

    /// <summary>
    /// Returns a new list, so callers can change it without touching the player's stored set.
    /// </summary>
    public List<Tournament> GetCurrentTournaments()
    {
        return new List<Tournament>(Player.Current.Tournaments.GetCurrentTournaments().Values);
    }

    public List<Tournament> GetPastTournaments()
    {
        return new List<Tournament>(Player.Current.Tournaments.GetPastTournaments());        
    }
    #endregion

    #region Internal functions
    /// <summary>
    /// Leaderboards are refreshed while t is still in the current set, before RefreshTournaments
    /// removes it. The fired timer is then forgotten.
    /// </summary>
    private void OnTournamentExpiration(Tournament t, Timer timer)
    {
        RefreshLeaderboards(t);
        RefreshTournaments(true);        
        
        _timers.Remove(timer);
    }

    /// <summary>
    /// Runs one refresh for each entry of t; a null tournament is ignored.
    /// </summary>
    private void RefreshLeaderboards(Tournament t)
    {
        if(t != null)
        {            
            foreach (TournamentEntry e in t.Entries)
            {
                string leaderboardId = e.GetLeaderboardId(t);
                AutoSingleton<LeaderboardsManager>.Instance.RefreshRankedLeaderboard(leaderboardId, t.Mode.BiggerIsBetter);
            }
        }
    }

    /// <summary>
    /// Returns the first current tournament whose mode plays at that location, skipping tournaments
    /// without a mode, or null when none matches.
    /// </summary>
    public Tournament GetTournamentForLocation(LocationConfig location)
    {
        IDictionary<string, Tournament> current = Player.Current.Tournaments.GetCurrentTournaments();
        foreach (Tournament t in current.Values)
        {
            if(t.Mode != null && t.Mode.LocationId == location.Id)
            {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Schedules one local notification for each entered tournament with a nonzero score, timed for
    /// when its window ends. The board id goes in the notification data.
    /// </summary>
    private void OnScheduleNotifications()
    {        
        IDictionary<string, Tournament> current = Player.Current.Tournaments.GetCurrentTournaments();

        foreach (Tournament t in current.Values)
        {
            if(t.IsEntered && t.Mode.GetScore() > 0)
            {
                float seconds = t.ScheduledEvent.GetSecondsLeft();                
                if (seconds > 0)
                {                    
                    Hashtable data = new Hashtable();
                    data["LeaderboardId"] = t.GetRankedEntry().GetLeaderboardId(t);

                    GameNotification notification = new GameNotification
                    {
                        Date = DateTime.Now.AddSeconds(seconds),
                        Title = new LocalizedText("txt_tournamentEndedNotificationTitle", t.GetTitle()),
                        Message = new LocalizedText("txt_tournamentEndedNotificationDescr", t.GetTitle()),
                        Target = LocationNotificationTarget.tournamentEnded,
                        Data = data
                    };
                    AutoSingleton<NotificationManager>.Instance.ScheduleLocalNotification(notification);
                }
                else if(seconds <= 0)
                {
                    Debug.LogWarning(string.Format("Invalid schedule event for tournament {0} detected. This shouw not happen", t.Config.Id));
                }
            }
        }
    }
    #endregion
}
