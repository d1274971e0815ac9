/*
 * Shows the rating leaderboard and drives its loading indicator from ranked-leaderboard system
 * events. Setup derives _leaderboardId and hands it to the leaderboard widget. The handlers,
 * subscribed only while the popup is enabled, act only on events whose id matches it, and mark
 * loading as succeeded or failed.
 */
using UnityEngine;
using TMPro;
using FishUnits;


public class PopupLeaderboardRating : PopupContent {
	[SerializeField] private WidgetLoading _loading;
	[SerializeField] private WidgetLeaderboardRating _leaderboard;

	private string _leaderboardId;

	public static Popup Create() {
		return Create<PopupLeaderboardRating>("txt_popupLeaderboardRatingTitle").Setup();
	}

	private Popup Setup() {
		// The id is the enum member's name from ToString. It must equal the LeaderboardId the
		// events carry, or neither handler will react.
		_leaderboardId = LeaderboardType.leaderbardRating.ToString();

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

	/// <summary>
	/// Virtual so that subclasses can extend it. Updates for other leaderboards return early.
	/// </summary>
	protected virtual void OnLeaderboardUpdated(LeaderboardRanked leaderboard) {
		// only update for this leaderboard
		if(_leaderboardId != leaderboard.LeaderboardId) return;

		if(_loading != null) {
			_loading.OnSuccess();
		}
	}

	protected virtual void OnLeaderboardRankedUpdateFailed(string leaderboardId) {
		// show loading failed
		if(_loading != null && _leaderboardId == leaderboardId) {
			_loading.OnError();
		}
	}
	#endregion
}
