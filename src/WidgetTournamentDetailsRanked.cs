/*
 * Details panel for a ranked tournament that adds a claim button and a total-entries count to the
 * base panel. Setup records the entry's leaderboard id and, when a cached leaderboard exists,
 * shows its count before the base fetches a fresh one. Later updates and failures for that id show
 * or hide the count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WidgetTournamentDetailsRanked : WidgetTournamentDetails
{    
    [SerializeField] private WidgetButton _btnClaim;

    [SerializeField] private WidgetLocalizedText _nbEntriesTxt;

    private string _leaderboardId;

    public override WidgetTournamentDetails Setup(Tournament tournament, TournamentEntry entry)
    {        
        // Set before base.Setup so that leaderboard events raised from then on can be matched to
        // this panel.
        _leaderboardId = entry.GetLeaderboardId(tournament);

        var manager = AutoSingleton<SocialManager>.Instance;
        if (manager.Leaderboards.HasCachedRankedLeaderboard(_leaderboardId))
        {
            LeaderboardRanked cachedLeaderboard = manager.Leaderboards.GetCachedRankedLeaderboard(_leaderboardId, tournament.Mode.BiggerIsBetter);
            RefreshNbEntries(cachedLeaderboard);
        }

        return base.Setup(tournament, entry);
    }

    protected override void RefreshButtons()
    {               
        if (_btnEnter != null)
        {
            // Enter and play are mutually exclusive through the entered flag; play is also hidden
            // while a GameManager instance exists.
            var display = !_tournament.IsEnteredRanked() && _tournament.ScheduledEvent.IsActive();
            _btnEnter.gameObject.SetActive(display);
            _btnEnter.Button.interactable = true;
        }

        if (_btnPlay != null)
        {
            var display = _tournament.IsEnteredRanked() && _tournament.ScheduledEvent.IsActive() && !Singleton<GameManager>.IsCreated();
            _btnPlay.gameObject.SetActive(display);
            _btnPlay.Button.interactable = true;
        }

        if (_btnClaim != null)
        {
            var display = _tournament.CanClaim();
            _btnClaim.gameObject.SetActive(display);
            _btnClaim.Button.interactable = true;
        }

        base.RefreshButtons();
    }

    public void Claim()
    {
        AutoSingleton<TournamentManager>.Instance.ClaimTournamentReward(_tournament);

        if (_btnClaim != null)
        {
            _btnClaim.Button.interactable = false;
        }        

        RefreshButtons();
    }

    public override void Enter()
    {
        // Registers the mode right away, but only when a game is already running at the
        // tournament's location.
        System.Action onSuccess = () =>
        {
            // If we are already in the house, register the mode!
            if (Singleton<GameManager>.IsCreated() && Singleton<GameManager>.Instance.Location.Config.Id == _tournament.Mode.LocationId)
            {                
                _tournament.RegisterMode();
            }
        };

        // RefreshButtons is passed as the second callback; when it runs, it redraws the buttons
        // and re-enables enter if enter is still shown.
        AutoSingleton<TournamentManager>.Instance.EnterRankedTournament(_tournament, onSuccess, RefreshButtons);
        _btnEnter.Button.interactable = false;
    }

    public override void Play()
    {
        LocationConfig config = Databases.LocationDB.GetLocationConfig(_tournament.Mode.LocationId);
        // Raises the location-selected event before asking the loading manager to load the game
        // for that location.
        GameEvents.OnLocationSelected(config);
        AutoSingleton<LoadingManager>.Instance.Load(new LoadConfigGame(new GameConfig(config), false));
    }

    protected override void OnLeaderboardUpdated(LeaderboardRanked leaderboard)
    {        
        // The count is updated before the base marks loading as done.
        RefreshNbEntries(leaderboard);
        base.OnLeaderboardUpdated(leaderboard);
    }

    protected override void OnLeaderboardRankedUpdateFailed(string leaderboardId)
    {
        if (_nbEntriesTxt != null && leaderboardId == _leaderboardId)
        {
            // Only a failure of this entry's leaderboard hides the count.
            _nbEntriesTxt.gameObject.SetActive(false);
        }

        base.OnLeaderboardRankedUpdateFailed(leaderboardId);
    }

    private void RefreshNbEntries(LeaderboardRanked leaderboard)
    {
        // A zero total leaves the text as it was, so a count hidden by a failure stays hidden
        // until a non-empty leaderboard with the same id arrives.
        if (_nbEntriesTxt != null && leaderboard.LeaderboardId == _leaderboardId && leaderboard.NbTotalEntries > 0)
        {
            _nbEntriesTxt.gameObject.SetActive(true);
            _nbEntriesTxt.SetTextId("txt_tournamentNbEntries", leaderboard.NbTotalEntries);
        }
    }
}
