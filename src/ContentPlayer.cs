/*
 * Profile popup that shows a fisher preview together with either the current player's panels and
 * achievement count or a friend's stats and info. The friend path rebuilds a Player from the
 * friend's public profile JSON, then runs the shared setup with isCurrentPlayer false. While
 * enabled, it hides the scene object named CanvasTop and listens for equipment changes to redraw
 * the preview.
 */
using UnityEngine;
using Lockstep;
using System.Collections.Generic;
using TMPro;

/*
 * ContentPlayer:
 *  This is used for two popups:
 * 		1) The Player's own profile
 * 		2) A friend's profile
 */
public class ContentPlayer : ContentMenu
{
	// serializable fields
	[SerializeField]
	private WidgetFisherPreview _fisherPreview;
	[SerializeField]
	private TextMeshProUGUI _achievementCount;
	[SerializeField]
	private GameObject _customizeButton;
	[SerializeField]
	private GameObject _playerPanel;
	[SerializeField]
	private GameObject _friendPlayerPanel;
	[SerializeField]
	private GameObject _bountiesPanel;
	[SerializeField]
	private GameObject _friendsPanel;
	[SerializeField]
	private GameObject _statsPanel;
	[SerializeField]
	private WidgetStats _stats;
	[SerializeField]
	private WidgetFriendPlayerStar _friendInfo;
	// private fields
	private Player _player;
	/// <summary>
	/// Set only by the friend Create path; Unfriend reads its id and display name.
	/// </summary>
	private ValnevexFriend _friend;
	private bool _isCurrentPlayer;
	/// <summary>
	/// Found by name on the first enable and cached, so later enables skip the scene search.
	/// </summary>
	private GameObject _canvasTop;

	public static ContentPlayer Create ()
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentPlayer).ToString ())) as GameObject;
		return instance.GetComponent<ContentPlayer> ().Setup (Player.Current, true);
	}

	public static ContentPlayer Create (ValnevexFriend friend)
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentPlayer).ToString ())) as GameObject;
		return instance.GetComponent<ContentPlayer> ().Setup (friend);
		
	}
	
	private ContentPlayer Setup (ValnevexFriend friend)
	{
		_friend = friend;

		Player player = Player.FromPublicData (MiniJsonExtensions.hashtableFromJson (friend.PublicProfileData));
		Setup (player, false);

		if(_friendInfo != null)
		{
			_friendInfo.Setup(friend);
		}

		return this;
	}

	private ContentPlayer Setup (Player player, bool isCurrentPlayer)
	{
		_player = player;
		_isCurrentPlayer = isCurrentPlayer;
		
		UpdateFisherPreview ();
		
		// The panels are split by mode: the current player sees the player, bounties and friends
		// panels and the customize button, while a friend profile shows the friend panel and stats
		// instead.
		if (_friendPlayerPanel != null) {
			_friendPlayerPanel.SetActive (!_isCurrentPlayer);
		}
		if (_playerPanel != null) {
			_playerPanel.SetActive (_isCurrentPlayer);
		}
		if (_bountiesPanel != null) {
			_bountiesPanel.SetActive (_isCurrentPlayer);
		}
		if (_friendsPanel != null) {
			_friendsPanel.SetActive (_isCurrentPlayer);
		}
		if (_customizeButton != null) {
			_customizeButton.SetActive (_isCurrentPlayer);
		}
		if (_statsPanel != null) {
			_statsPanel.SetActive (!_isCurrentPlayer);
		}

		if (_isCurrentPlayer) {
			UpdateAchievementCount ();
		} else {
			if (_stats != null) {
				_stats.Setup (_player);
			}
		}
		
		return this;
	}
	
	//Events
	
	private void OnEnable ()
	{
		GameEvents.GearEquippedChangedEvent += OnGearEquippedChanged;
		if (_canvasTop == null) {
			_canvasTop = GameObject.Find ("CanvasTop");
		}
		// Stays hidden while this content is enabled and is shown again in OnDisable.
		if (_canvasTop != null) {
			_canvasTop.SetActive (false);
		}
	}
	
	private void OnDisable ()
	{
		GameEvents.GearEquippedChangedEvent -= OnGearEquippedChanged;
		if (_canvasTop != null) {
			_canvasTop.SetActive (true);
		}
	}
	
	private void OnGearEquippedChanged (Gear gear)
	{
		UpdateFisherPreview ();
	}
	
	private void UpdateFisherPreview ()
	{
		if (_fisherPreview != null && _player != null) {
			List<Gear> gearList = _player.Gear.GetEquipped ();
			
			// A player with nothing equipped is previewed wearing the database's default items,
			// each created with an id of "default" followed by its type.
			if (gearList.Count == 0) {
				foreach (GearConfig defaultConfig in Databases.GearDB.GetDefaultGearItems ()) {
					gearList.Add (GearFactory.CreateGear (defaultConfig.Id, int.MaxValue, "default" + defaultConfig.Type));
				}	
			}
			
			_fisherPreview.Refresh (gearList);
		}
	}
	
	private void UpdateAchievementCount ()
	{
		if (_achievementCount != null) {
			// Reads Player.Current rather than _player; this is only called in current-player mode
			// and gives text such as "12/40".
			_achievementCount.text = Player.Current.Achievements.GetCompletedAchievementCount () 
				+ "/" + Player.Current.Achievements.GetTotalAchievementCount ();
		}
	}

	public void ShowCustomizations ()
	{
		AutoSingleton<MenuManager>.Instance.Push (MenuContent.Create(ContentCustomize.Create ()));
	}
	
	public void ShowPlayerStats ()
	{
		AutoSingleton<MenuManager>.Instance.Push(MenuStats.Create());
	}

	public void ShowAchievements()
	{
		AutoSingleton<MenuManager>.Instance.Push(MenuContent.Create(ContentAchievements.Create()));
	}

	public void Unfriend ()
	{
		// Runs on "yes": it removes the friend by id and passes a callback that pops the top menu.
		System.Action okay = () => {
			AutoSingleton<SocialManager>.Instance.Friends.RemoveFriend (_friend.ValnevexId, () => {
				AutoSingleton<MenuManager>.Instance.Pop ();
			}, null);
		};
		
		// The "no" button only pops this confirmation popup.
		Popup popup = PopupMessage.Create (
			"txt_popupFriendsRemoveTitle", 
			new LocalizedText ("txt_popupFriendsRemoveMessage", _friend.GetDisplayName ()),
			"txt_no",
			AutoSingleton<PopupManager>.Instance.Pop,
			"txt_yes",
			okay
			);
		AutoSingleton<PopupManager>.Instance.Push(popup, PopupPriority.normal);

	}
}
