/*
 * Shows the full friends or ranked leaderboard for one fish, with the fish displayed alongside it.
 * Create and CreateRanked differ only in their title and in which leaderboard widget they put
 * under _leaderboard. Both store the fish config and then call ShowFish, which sets up the catch
 * widget animated at a fixed scale of 3. Close turns the catch animation off before the base
 * close.
 */
using UnityEngine;
using FishUnits;


public class PopupLeaderboardFish : PopupContent {
	[SerializeField] private RectTransform _leaderboard;
	[SerializeField] private WidgetCatch _catch;

	private FishConfig _fishConfig;

	public static Popup Create(FishConfig config) {
		return Create<PopupLeaderboardFish>("txt_popupLeaderboardFriendsTitle").Setup(config);
	}

	public static Popup CreateRanked(FishConfig config) {
		return Create<PopupLeaderboardFish>("txt_popupLeaderboardRankedTitle").SetupRanked(config);
	}

	private Popup Setup(FishConfig config) {
		_fishConfig = config;

		if(_leaderboard != null) {
			WidgetLeaderboard leaderboard = WidgetLeaderboardFriends.Create(config.Id, true);
			leaderboard.transform.SetParent(_leaderboard, false);
		}

		ShowFish();

		return Popup;
	}

	private Popup SetupRanked(FishConfig config) {
		_fishConfig = config;

		if(_leaderboard != null) {
			WidgetLeaderboard leaderboard = WidgetLeaderboardRanked.Create(config.Id, true);
			leaderboard.transform.SetParent(_leaderboard, false);
		}

		ShowFish();

		return Popup;
	}

	protected virtual void ShowFish() {
		// set the fish scale as well and the overlay atlas
		if(_catch != null && _fishConfig.IsValid()) {
			_catch.Setup(_fishConfig);
			_catch.SetFishScale(3);
			_catch.SetAnimated(true);
		}
	}

	public override void Close() {
		// dim off the fish
		if(_catch != null && _catch.Animation != null) {
			_catch.Animation.SetActive(false);
		}

		base.Close();
	}
}
