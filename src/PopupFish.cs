using UnityEngine;
using TMPro;
using FishUnits;


/// <summary>
/// Shows one fish with the player's best length and their own entry in the friends and ranked
/// leaderboards for that fish.
/// </summary>
public class PopupFish : PopupContent {
	[SerializeField] protected WidgetCatch _catch;
	[SerializeField] private WidgetLoading _loadingLeaderboardFriends;
	[SerializeField] private WidgetLoading _loadingLeaderboardRanked;
	[SerializeField] private WidgetLeaderboardFriendsEntry _leaderboardFriend;
	[SerializeField] private WidgetLeaderboardRankedEntry _leaderboardRanked;
	[SerializeField] private RectTransform _leaderboardFriendEmpty;
	[SerializeField] private RectTransform _leaderboardRankedEmpty;
	[SerializeField] private TextMeshProUGUI _bestValue;
	[SerializeField] private WidgetButton _btnLocation;

	protected FishConfig _fishConfig;
	protected FishProfile _fishProfile;

	public static Popup Create(FishConfig config) {
		return Create<PopupFish>(config.GetName()).Setup(config);
	}

	public static Popup Create(FishProfile fishProfile) {
		return Create<PopupFish>(fishProfile.Config.GetName()).Setup(fishProfile);
	}

	/// <summary>
	/// With only a config, the catch animation is turned off and the fish is shown locked until the
	/// player has caught it.
	/// </summary>
	protected virtual Popup Setup(FishConfig config) {
		_fishConfig = config;

		if(_catch != null) {
			_catch.Setup(config);
			if(_catch.Animation) {
				_catch.Animation.SetActive(false);
			}
		}

		SetupBestValue();
		SetupLeaderboards();
		SetupLocation();
		ShowFish();

		return Popup;
	}

	/// <summary>
	/// With a caught fish the animation plays and the fish is drawn at its own visual scale.
	/// </summary>
	protected virtual Popup Setup(FishProfile fishProfile) {
		_fishConfig = fishProfile.Config;
		_fishProfile = fishProfile;

		// fish widget
		if(_catch != null) {
			_catch.Setup(fishProfile);
			if(_catch.Animation != null) {
				_catch.Animation.SetActive(true);
			}
		}

		// other
		SetupBestValue();
		SetupLeaderboards();
		SetupLocation();
		ShowFish();

		return Popup;
	}

	private void SetupBestValue() {
		if(_bestValue != null) {
			FishProfile profile = Player.Current.FishBook.GetFishProfile(_fishConfig);
			if(profile != null) {
				_bestValue.text = UnitUtil.GetFormattedLength(profile.GetLength());
			} else {
				// Shows a dash when the player has no profile for this fish yet.
				_bestValue.text = "-";
			}
		}
	}

	private void SetupLocation() {
		if(_btnLocation != null) {
			_btnLocation.gameObject.SetActive(CanShowLocationPopup());
		}
	}

	#region event_handling

	/// <summary>
	/// Both leaderboard kinds share the name OnLeaderboardUpdated; overloading by argument type
	/// picks the right handler.
	/// </summary>
	protected override void OnEnable() {
		// add event listeners
		SystemEvents.LeaderboardRankedUpdatedEvent += OnLeaderboardUpdated;
		SystemEvents.LeaderboardRankedUpdateFailedEvent += OnLeaderboardRankedUpdateFailed;

		SystemEvents.LeaderboardFriendsUpdatedEvent += OnLeaderboardUpdated;
		SystemEvents.LeaderboardFriendsUpdateFailedEvent += OnLeaderboardFriendsUpdateFailed;

		// call base
		base.OnEnable();
	}

	protected override void OnDisable() {
		// remove event listeners
		SystemEvents.LeaderboardRankedUpdatedEvent -= OnLeaderboardUpdated;
		SystemEvents.LeaderboardRankedUpdateFailedEvent -= OnLeaderboardRankedUpdateFailed;

		SystemEvents.LeaderboardFriendsUpdatedEvent -= OnLeaderboardUpdated;
		SystemEvents.LeaderboardFriendsUpdateFailedEvent -= OnLeaderboardFriendsUpdateFailed;

		// call base
		base.OnDisable();
	}

	#endregion

	public void Init(FishProfile fishProfile) {
		Setup(fishProfile);
	}

	public override void OnOpened() {
		if(_catch != null) {
			_catch.Refresh();
		}

		base.OnOpened();
	}

	#region leaderboards

	private void OnLeaderboardUpdated(Leaderboard leaderboard) {
		// only update for this leaderboard
		if(_fishConfig.Id != leaderboard.LeaderboardId) return;

		// Sending the score didn't queue to send again
		if(AutoSingleton<LeaderboardsManager>.Instance.PostFriendsFishScore(Player.Current.FishBook.GetFishProfile(_fishConfig))) return;

		// show loading succeeded
		if(_loadingLeaderboardFriends != null) {
			_loadingLeaderboardFriends.OnSuccess();
		}

		// find player and show entry
		int indexFriends = leaderboard.Entries.FindIndex(e => e.ValnevexId == AutoSingleton<BackendManager>.Instance.Credentials.Rid);
		if(indexFriends != -1 && _leaderboardFriend != null) {
			_leaderboardFriend.Setup(leaderboard.Entries[indexFriends], leaderboard.LeaderboardId, indexFriends + 1);
		} else if(_leaderboardFriendEmpty != null && _leaderboardFriend != null) {
			_leaderboardFriendEmpty.gameObject.SetActive(true);
			_leaderboardFriend.gameObject.SetActive(false);
		}
	}

	private void OnLeaderboardFriendsUpdateFailed(string leaderboardId) {
		// show loading failed
		if(_loadingLeaderboardFriends != null && _fishConfig.Id == leaderboardId) {
			_loadingLeaderboardFriends.OnError();
		}
	}

	private void OnLeaderboardUpdated(LeaderboardRanked leaderboard) {
		// only update for this leaderboard
		if(_fishConfig.Id != leaderboard.LeaderboardId) return;

		// Sending the score didn't queue to send again
		if(AutoSingleton<LeaderboardsManager>.Instance.PostRankedFishScore(Player.Current.FishBook.GetFishProfile(_fishConfig))) return;

		// show loading succeeded
		if(_loadingLeaderboardRanked != null) {
			_loadingLeaderboardRanked.OnSuccess();
		}

		// find player and show entry
		LeaderboardRankedEntry entryRanked = leaderboard.Entries.Find(e => e.ValnevexId == AutoSingleton<BackendManager>.Instance.Credentials.Rid);
		if(entryRanked != null && _leaderboardRanked != null) {
			_leaderboardRanked.Setup(entryRanked, leaderboard.LeaderboardId);
		} else if(_leaderboardRankedEmpty != null && _leaderboardRanked != null) {
			_leaderboardRankedEmpty.gameObject.SetActive(true);
			_leaderboardRanked.gameObject.SetActive(false);
		}
	}

	private void OnLeaderboardRankedUpdateFailed(string leaderboardId) {
		// show loading failed
		if(_loadingLeaderboardRanked != null && _fishConfig.Id == leaderboardId) {
			_loadingLeaderboardRanked.OnError();
		}
	}

	/// <summary>
	/// Loading indicators are reset before the request, so a fast reply cannot be overwritten by
	/// the reset.
	/// </summary>
	private void SetupLeaderboards() {
		// reset loading state
		if(_loadingLeaderboardFriends != null) {
			_loadingLeaderboardFriends.Reset();
		}

		if(_loadingLeaderboardRanked != null) {
			_loadingLeaderboardRanked.Reset();
		}

		// request leaderboard update
		AutoSingleton<SocialManager>.Instance.Leaderboards.UpdateScores(_fishConfig.Id, true);
	}

	#endregion

	protected virtual void ShowFish() {
		// set the fish scale as well and the overlay atlas
		if(_catch != null) {
			if(_fishProfile != null) {
				// Drawn at three times the profile's visual scale, the same factor the leaderboard
				// popup uses.
				_catch.SetFishScale(_fishProfile.GetVisualScale() * 3);
			} else {
				_catch.SetFishLocked(Player.Current.FishBook.GetFishProfile(_fishConfig) == null);
			}
		}
	}

	public override void Close() {
		// dim off the fish
		if(_catch != null && _fishProfile != null && _catch.Animation != null) {
			_catch.Animation.SetActive(false);
		}

		base.Close();
	}

	public void ShowLeaderboardFriends() {
		AutoSingleton<PopupManager>.Instance.Push(PopupLeaderboardFish.Create(_fishConfig), PopupPriority.immediate);
	}

	public void ShowLeaderboardRanked() {
		AutoSingleton<PopupManager>.Instance.Push(PopupLeaderboardFish.CreateRanked(_fishConfig), PopupPriority.immediate);
	}
	
	/// <summary>
	/// False while a fish list popup is stacked, so location popups never nest. Otherwise the fish
	/// needs at least one location, its first location must be unlocked, and either no game is
	/// running or the fish is not in the current location.
	/// </summary>
	private bool CanShowLocationPopup() {
		return !AutoSingleton<PopupManager>.Instance.HasPopupStacked<PopupFishList>() 
			&& ((!Singleton<GameManager>.IsCreated() // game manager not valid (meaning, we are in the main menu)
				 || !_fishConfig.LocationIds.Contains(Singleton<GameManager>.Instance.Location.Config.Id) // game manager is valid, but the fish config is from another game location than we are currently in!
				 ) && _fishConfig.LocationIds.Count > 0 // and we have at least one possible location set to show the fish
				&& Player.Current.Progress.IsLocationUnlocked(Databases.LocationDB.GetLocationConfig(_fishConfig.LocationIds[0]))); // we have that location already unlocked
	}

	/// <summary>
	/// Only the fish's first location is opened, even if it lives in several.
	/// </summary>
	public void ShowFishLocation() {
		if(CanShowLocationPopup()) {
			// location popup doesn't exist, push popup for the location the fish lives in
			AutoSingleton<PopupManager>.Instance.Push(PopupFishList.Create(Databases.LocationDB.GetLocationConfig(_fishConfig.LocationIds[0])), PopupPriority.immediate);
		} else {
			Debug.LogWarning("Cannot show location popup for fish!");
		}
	}
}
