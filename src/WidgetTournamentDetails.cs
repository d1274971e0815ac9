/*
 * Base for a tournament details panel with leaderboard, rewards, schedule timer, price and
 * enter/play buttons. Subclasses supply Enter and Play and extend RefreshButtons. Setup stores the
 * tournament and entry, asks the leaderboard manager for a fresh ranked leaderboard and fills the
 * child widgets. Leaderboard events then move the loading widget to success or error when their id
 * matches this entry's leaderboard, and entry and expiry events redraw the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class WidgetTournamentDetails : MonoBehaviour
{    
    private const float LEADERBOARD_REFRESH_TIME = 30f;
    
    [SerializeField] protected WidgetLoading _loading;
    [SerializeField] protected WidgetLeaderboardTournament _leaderboard;
    [SerializeField] protected WidgetTournamentRewards _rewards;
    
    [SerializeField] protected WidgetButton _btnEnter;        
    [SerializeField] protected WidgetTimerSchedule _timer;
    [SerializeField] protected WidgetPrice _price;        
    [SerializeField] protected WidgetButton _btnPlay;

    [SerializeField] protected WidgetToggleGroup _tabs;

    private float _lastUpdateTimeStamp;

    protected Tournament _tournament;    
        
    public TournamentEntry Entry { get; private set; }

    private void Awake()
    {
        // MinValue makes the first OnEnable check pass, since realtimeSinceStartup minus it is
        // always at least 30.
        _lastUpdateTimeStamp = float.MinValue;        
        SystemEvents.LeaderboardRankedUpdatedEvent += OnLeaderboardUpdated;
        SystemEvents.LeaderboardRankedUpdateFailedEvent += OnLeaderboardRankedUpdateFailed;
        GameEvents.TournamentEntryEnteredEvent += OnTournamentEntered;
        GameEvents.TournamentsExpiredEvent += OnTournamentExpired;    
    }

    private void OnDestroy()
    {
        SystemEvents.LeaderboardRankedUpdatedEvent -= OnLeaderboardUpdated;
        SystemEvents.LeaderboardRankedUpdateFailedEvent -= OnLeaderboardRankedUpdateFailed;
        GameEvents.TournamentEntryEnteredEvent -= OnTournamentEntered;
        GameEvents.TournamentsExpiredEvent -= OnTournamentExpired;
    }

    private void OnEnable()
    {
        // Re-enabling fetches again at most once per 30 seconds, and only this path updates the
        // timestamp. When the first enable comes before Setup, nothing is fetched because
        // _tournament is null. The timestamp is still set, so a re-enable within 30 s also skips
        // the fetch.
        if (Time.realtimeSinceStartup - _lastUpdateTimeStamp >= LEADERBOARD_REFRESH_TIME)
        {
            _lastUpdateTimeStamp = Time.realtimeSinceStartup;
            RefreshLeaderboard();
        }        
    }

    public abstract void Enter();
    public abstract void Play();
    
    /// <summary>
    /// entry must not be null, as its leaderboard id is read below.
    /// </summary>
    public virtual WidgetTournamentDetails Setup(Tournament tournament, TournamentEntry entry)
    {        
        _tournament = tournament;
        Entry = entry;

        // Load leaderboard
        RefreshLeaderboard();

        if (_leaderboard != null)
        {
            var leaderboardId = entry.GetLeaderboardId(tournament);
            _leaderboard.Setup(Entry, leaderboardId, _tournament.Mode.BiggerIsBetter);
        }

        if (_rewards != null) _rewards.Setup(_tournament);
        if (_timer != null) _timer.Setup(_tournament.ScheduledEvent);
        
        RefreshButtons();

        return this;
    }

    private void RefreshLeaderboard()
    {
        // Nothing is fetched for an inactive scheduled event, and the loading widget is not reset
        // then either.
        if (_tournament != null && _tournament.ScheduledEvent.IsActive())
        {
            if (_loading != null) _loading.Reset();
            AutoSingleton<LeaderboardsManager>.Instance.RefreshRankedLeaderboard(Entry.GetLeaderboardId(_tournament), _tournament.Mode.BiggerIsBetter);
        }
    }

    protected virtual void OnLeaderboardUpdated(LeaderboardRanked leaderboard)
    {
        // Matched by leaderboard id, since every open panel receives every ranked update.
        if (_tournament != null && Entry.GetLeaderboardId(_tournament) == leaderboard.LeaderboardId)
        {
            if (_loading != null) _loading.OnSuccess();
        }
    }

    protected virtual void OnLeaderboardRankedUpdateFailed(string leaderboardId)
    {
        if (_loading != null && Entry != null && _tournament != null && Entry.GetLeaderboardId(_tournament) == leaderboardId)
        {
            _loading.OnError();
        }
    }

    private void OnTournamentEntered(TournamentEntry entry)
    {
        // Matched by UID, so only entering this panel's entry redraws its buttons.
        if (Entry != null && Entry.UID == entry.UID)
        {
            RefreshButtons();
        }
    }

    private void OnTournamentExpired(List<Tournament> expiredTournaments)
    {
        // Any expiry redraws the buttons, whichever tournaments expired.
        if (_tournament != null)
        {
            RefreshButtons();
        }   
    }

    protected virtual void RefreshButtons()
    {
        if (_price != null)
        {            
            _price.Setup(_tournament.Config.GetPrice());            
        }
    }

    public void SelectTab(string id)
    {
        if (_tabs != null)
        {
            _tabs.RefreshSelectedTab(id);
        }

        // Any id other than leaderboards shows the rewards tab.
        if (id == "leaderboards")
        {
            ShowLeaderboards();
        }
        else
        {
            ShowRewards();
        }
    }

    private void ShowLeaderboards()
    {
        if (_leaderboard != null) _leaderboard.gameObject.SetActive(true);
        if (_rewards != null) _rewards.gameObject.SetActive(false);        
    }

    private void ShowRewards()
    {
        if (_leaderboard != null) _leaderboard.gameObject.SetActive(false);
        if (_rewards != null) _rewards.gameObject.SetActive(true);
    }
}
