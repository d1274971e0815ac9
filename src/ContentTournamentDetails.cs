/*
 * Shows one tournament's details on two switchable tabs, custom and ranked, with a claim button.
 * Create instantiates the prefab and calls Setup, which attaches the mode's info widget and fills
 * both tab widgets from the tournament. Setup then opens the ranked tab and sets the claim
 * button's state. Redeem asks the tournament manager to claim and disables the button. The claim,
 * claim-failed, expiry and ranked-leaderboard events subscribed in Awake then call RefreshButtons,
 * which re-enables the button and shows it only while the tournament can still be claimed.
 */
using UnityEngine;

// Tournament Details, selectable with footer
public class ContentTournamentDetails : ContentMenu {
    // - Fields -

    public static string _customTabId = "custom";
    public static string _rankedTabId = "ranked";

    [SerializeField] private WidgetTournamentCustom _custom;
    [SerializeField] private WidgetTournamentDetails _ranked;
    [SerializeField] private WidgetToggleGroup _group;
    [SerializeField] private WidgetButton _customBtn;
    [SerializeField] private WidgetButton _rankedBtn;
    [SerializeField] private WidgetButton _claimBtn;
    [SerializeField] private RectTransform _info;

    /// <summary>
    /// Set by Setup; the expiry and leaderboard handlers skip refreshing while it is still null.
    /// </summary>
    Tournament _tournament;
    /// <summary>
    /// Starts null, so the first SelectTab call always applies widget visibility.
    /// </summary>
    string _tabSelected;

    // - Methods -

    // Create from Tournament
	public static ContentTournamentDetails Create(Tournament tournament){
        GameObject go = Instantiate(Resources.Load(typeof(ContentTournamentDetails).ToString())) as GameObject;
        return go.GetComponent<ContentTournamentDetails>().Setup(tournament);
    }

    // Events
    void Awake() {
        GameEvents.TournamentClaimedEvent += OnTournamentClaimed;
        GameEvents.TournamentClaimFailedEvent += OnTournamentClaimFailed;
        GameEvents.TournamentsExpiredEvent += OnTournamentExpired;
        SystemEvents.LeaderboardRankedUpdatedEvent += OnLeaderboardUpdated;
    }

    void OnDestroy() {
        GameEvents.TournamentClaimedEvent -= OnTournamentClaimed;
        GameEvents.TournamentClaimFailedEvent -= OnTournamentClaimFailed;
        GameEvents.TournamentsExpiredEvent -= OnTournamentExpired;
        SystemEvents.LeaderboardRankedUpdatedEvent -= OnLeaderboardUpdated;
    }

    void OnTournamentClaimed(Tournament tournament, System.Collections.Generic.List<IReward> rewards) {
        RefreshButtons();
    }

    void OnTournamentClaimFailed(Tournament tournament) {
        RefreshButtons();
    }

    void OnTournamentExpired(System.Collections.Generic.List<Tournament> expiredTournaments) {
        // Update UI if it concerns the current displayed tournament
        if (_tournament != null) {
            RefreshButtons();
        }
    }

    void OnLeaderboardUpdated(LeaderboardRanked leaderboard) {
        // Update UI if it concerns the current displayed tournament
        if (_tournament != null) {
            RefreshButtons();
        }
    }

    // Setup
    public ContentTournamentDetails Setup(Tournament tournament){
        _tournament = tournament;
        if (_tournament != null) {
            if (_info != null) {
                // The mode's info widget becomes the first child of _info, ahead of anything the
                // prefab already holds there.
                GameObject info = tournament.Mode.GetInfoWidget();
                info.transform.SetParent(_info, false);
                info.transform.SetAsFirstSibling();
            }

            if (_custom != null) {
                _custom.Setup(tournament);
            }

            if (_ranked != null) {
                _ranked.Setup(tournament, tournament.GetRankedEntry());
            }

            // The ranked tab is the default view; selecting it also hides the custom widget.
            SelectTab(_rankedTabId);

            RefreshButtons();
        }

        return this;
    }

    // Refresh
    void RefreshButtons() {
        // Claim stays visible only while the tournament can still be claimed, and usable again
        // after a failed claim; claim success or failure events refresh it.
        if (_claimBtn != null) {
            _claimBtn.gameObject.SetActive(_tournament.CanClaim());
            _claimBtn.Button.interactable = true;
        }
    }

    // Customize display
    public void SelectTab(string tabId){
        // Selecting the tab already shown does nothing. An id matching neither tab hides both
        // widgets.
        if(tabId != _tabSelected){
            _tabSelected = tabId;

            // Update selected
            if(_custom != null){
                _custom.gameObject.SetActive(tabId == _customTabId);
            }
            if(_ranked != null){
                _ranked.gameObject.SetActive(tabId == _rankedTabId);
            }
        }
    }

    // Claim tournament rewards
    public void Redeem() {
        AutoSingleton<TournamentManager>.Instance.ClaimTournamentReward(_tournament);

        if (_claimBtn != null) {
            // The button stays disabled until a claim success or failure event runs
            // RefreshButtons, so further taps do nothing while the claim is pending.
            _claimBtn.Button.interactable = false;
        }
    }
}
