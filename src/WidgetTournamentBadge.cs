/*
 * Shows or hides the badge by whether the assigned tournament can be claimed. It checks again on
 * Start and whenever tournaments expire, a tournament is claimed or a ranked leaderboard updates.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class WidgetTournamentBadge : WidgetBadge
{    
    private Tournament _tournament;
    
    public void Setup(Tournament tournament)
    {        
        _tournament = tournament;              
    }

    #region Badge Events
    protected override void RegisterEvents()
    {        
        GameEvents.TournamentsExpiredEvent += OnTournamentExpired;        
        GameEvents.TournamentClaimedEvent += OnTournamentClaimed;
        SystemEvents.LeaderboardRankedUpdatedEvent += OnLeaderboardUpdated;
    }

    protected override void UnregisterEvents()
    {        
        GameEvents.TournamentsExpiredEvent -= OnTournamentExpired;
        GameEvents.TournamentClaimedEvent -= OnTournamentClaimed;
        SystemEvents.LeaderboardRankedUpdatedEvent -= OnLeaderboardUpdated;
    }

    protected override void Start()
    {
        base.Start();
        UpdateBadge();
    }

    private void OnTournamentExpired(List<Tournament> tournaments)
    {
        // Only reacts when the expired list holds this tournament; other expiries are ignored.
        if (tournaments.Contains(_tournament))
        {
            UpdateBadge();
        }
    }

    private void OnTournamentClaimed(Tournament t, List<IReward> rewards)
    {
        if (t == _tournament)
        {
            UpdateBadge();
        }
    }

    private void OnLeaderboardUpdated(LeaderboardRanked leaderboard)
    {
        // Not filtered by leaderboard id: any ranked leaderboard update rechecks the claim state.
        UpdateBadge();
    }

    private void UpdateBadge()
    {
        // Before Setup there is no tournament, so the badge is left as it is.
        if (_tournament != null)
        {
            Show(_tournament.CanClaim());
        }
    }
    #endregion
}
