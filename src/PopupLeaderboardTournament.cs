/*
 * Shows the tournament medals leaderboard and drives its loading indicator from ranked-leaderboard
 * system events. Setup derives _leaderboardId from the enum name and passes it to the medals
 * widget. While the popup is enabled, the handlers compare each event's id with it and mark
 * loading as succeeded or failed only on a match.
 */
using UnityEngine;
using TMPro;
using FishUnits;


public class PopupLeaderboardTournament : PopupContent {
	[SerializeField] private WidgetLoading _loading;
	[SerializeField] private WidgetLeaderboardTournamentMedals _leaderboard;

	private string _leaderboardId;

	public static Popup Create() {
		return Create<PopupLeaderboardTournament>("txt_popupLeaderboardTournamentTitle").Setup();
	}

	private Popup Setup() {
		// ToString gives the enum member's name, which must match the LeaderboardId in the
		// incoming events.
		_leaderboardId = LeaderboardType.leaderbardTournamentMedals.ToString();

		if(_leaderboard != null) {
			_leaderboard.Setup(_leaderboardId, true);
		}

		return Popup;
	}

	#region Event handling
	protected override void OnEnable() {
		// add listeners
		SystemEvents.LeaderboardRankedUpdatedEvent += OnLeaderboardUpdated;
		SystemEvents.LeaderboardRankedUpdateFailedEvent += OnLeaderboardRankedUpdateFailed;

		// call base method
		base.OnEnable();
	}

	protected override void OnDisable() {
		// remove listeners
		SystemEvents.LeaderboardRankedUpdatedEvent -= OnLeaderboardUpdated;
		SystemEvents.LeaderboardRankedUpdateFailedEvent -= OnLeaderboardRankedUpdateFailed;

		// call base method
		base.OnDisable();
	}

	protected virtual void OnLeaderboardUpdated(LeaderboardRanked leaderboard) {
		// only update for this leaderboard
		if(_leaderboardId != leaderboard.LeaderboardId) return;

		if(_loading != null) {
			_loading.OnSuccess();
		}
	}

	/// <summary>
	/// Failures reported for other leaderboard ids are ignored.
	/// </summary>
	protected virtual void OnLeaderboardRankedUpdateFailed(string leaderboardId) {
		// show loading failed
		if(_loading != null && _leaderboardId == leaderboardId) {
			_loading.OnError();
		}
	}
	#endregion
}
