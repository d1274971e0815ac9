/*
 * Quests menu that hosts bounties and achievements as two child contents under one container, with
 * one of them visible at a time.
 */
using UnityEngine;
using Lockstep;

public class ContentQuests : ContentMenu
{
	public const string _bountiesTabId = "bounties";
	public const string _achievementTabId = "achievements";
	// serializable fields
	[SerializeField]
	private RectTransform _content;
	[SerializeField]
	private WidgetToggleGroup _toggleGroup;
	// private fields
	private ContentBounties _bounties;
	private ContentAchievements _achievements;
	private string _startingTabId;

	// static methods
	public static ContentQuests Create ()
	{
		return ContentQuests.Create (string.Empty);
	}

	public static ContentQuests Create (string startingTab)
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentQuests).ToString ())) as GameObject;
		return instance.GetComponent<ContentQuests> ().Setup (startingTab);
	}

	// private methods
	private ContentQuests Setup (string startingTab)
	{
		if (!string.IsNullOrEmpty (startingTab)) {
			_startingTabId = startingTab;
		} else {
			// Without a starting tab, claimable achievements take priority: 1 or more opens
			// achievements, and 0 opens bounties.
			_startingTabId = Player.Current.Achievements.GetClaimableAchievementCount () > 0 ? _achievementTabId : _bountiesTabId;
		}
		
		SelectTab (_startingTabId);
		
		return this;
	}

	public void SelectTab (string tabId)
	{
		// Both child contents are created on the first call whatever the tab, then reused; an
		// unknown id hides both.
		if (_bounties == null) {
			_bounties = ContentBounties.Create ();
			AddContent (_bounties.transform);
		}
		_bounties.gameObject.SetActive (tabId == _bountiesTabId);

		if (_achievements == null) {
			_achievements = ContentAchievements.Create ();
			AddContent (_achievements.transform);
		}
		_achievements.gameObject.SetActive (tabId == _achievementTabId);
	}

	/// <summary>
	/// Without a container, the child stays where it was instantiated.
	/// </summary>
	private void AddContent (Transform t)
	{
		if (_content != null) {
			t.SetParent (_content, false);
		}
	}

	void Start ()
	{
		// The toggle group is synced to the starting tab, not to later SelectTab calls.
		if (_toggleGroup != null) {
			this.YieldAndExecute (() => {
				_toggleGroup.RefreshSelectedTab (_startingTabId);
			});
		}
	}
}
