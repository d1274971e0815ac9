/*
 * Friends menu with two tabs, a friends list and a news feed, where only the selected tab's widget
 * is active. Create with no id passes an empty string, and Start then picks the tab and syncs the
 * toggle group.
 */
using UnityEngine;
using Lockstep;

public class ContentFriends : ContentMenu
{
	// constants
	public static string _friendsTabId = "friends";
	public static string _feedTabId = "feed";
	// serializable fields
	[SerializeField]
	private WidgetToggleGroup _toggleGroup;
	[SerializeField]
	private WidgetButton _friendsButton;
	[SerializeField]
	private WidgetButton _feedButton;
	[SerializeField]
	private WidgetFriends _friends;
	[SerializeField]
	private WidgetFriendsFeed _feed;
	// private fields
	private string _tabSelected;

	// static methods
	public static ContentFriends Create ()
	{
		return ContentFriends.Create (string.Empty);
	}

	public static ContentFriends Create (string tabSelectedId)
	{
		GameObject instance = Instantiate (Resources.Load (typeof(ContentFriends).ToString ())) as GameObject;
		return instance.GetComponent<ContentFriends> ().Setup (tabSelectedId);
	}
	// private methods
	private ContentFriends Setup (string tabSelectedId)
	{
		SelectTab (tabSelectedId);
		return this;
	}
	
	void Start ()
	{
		// An empty id defers the choice to this point: with a reward to redeem or no friend news
		// the friends tab opens, otherwise the feed does. For example, 2 friend news items and
		// nothing to redeem opens the feed.
		if (string.IsNullOrEmpty (_tabSelected)) {
			if (Player.Current.Invites.HasRewardToRedeem () || Player.Current.NewsFeed.GetNews (NewsFeedType.friends).Count == 0) {
				SelectTab (_friendsTabId);
			} else {
				SelectTab (_feedTabId);
			}
		}
		if (_toggleGroup != null) {
			this.YieldAndExecute (() => {
				_toggleGroup.Toggle (_tabSelected == _friendsTabId ? _friendsButton : _feedButton);
			});
		}
	}

	public void SelectTab (string tabId)
	{
		if (tabId != _tabSelected) {
			_tabSelected = tabId;
			if (_friends != null) {
				// Any id other than the two known ones hides both widgets, as the empty id from
				// Create does until Start runs.
				_friends.gameObject.SetActive (tabId == _friendsTabId);
			}
			if (_feed != null) {
				_feed.gameObject.SetActive (tabId == _feedTabId);
			}
			_toggleGroup.Toggle (_tabSelected == _friendsTabId ? _friendsButton : _feedButton);
		}
	}
}
