/*
 * Location popup listing a location's missions, regular fish and special fish under three tabs,
 * with widgets for collection counts, mission status, a tournament and a bounty. Setup caches the
 * fish lists and missions and configures each assigned widget. It hides the special tab,
 * tournament widget or bounty widget when there is nothing to show, and then picks a starting tab.
 * Each tab selection updates the tab buttons and rebuilds the scroll list, destroying the previous
 * entries. Subclasses can change the entry widgets, the default tab and the starting-tab choice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lockstep;
using UnityEngine.UI;

public class ContentLocation : ContentMenu
{
	public const string _regularTabId = "regular";
	public const string _specialTabId = "special";
	public const string _missionsTabId = "missions";
	
	// serializable fields
	[SerializeField]
	protected ScrollRect _scrollRect;
	[SerializeField]
	protected Button _regularTab;
	[SerializeField]
	protected Button _specialTab;
	[SerializeField]
	protected Button _missionsTab;
	[SerializeField]
	protected WidgetLocalizedText _missionTabTitle;
	[SerializeField]
	protected WidgetNumberedMissionsBadge _missionBadge;
	[SerializeField]
	protected WidgetLocalizedText _regularTabTitle;
	[SerializeField]
	protected WidgetFishCount _regularCollectedStatus;
	[SerializeField]
	protected WidgetLocalizedText _specialTabTitle;
	[SerializeField]
	protected WidgetFishCount _specialCollectedStatus;
	[SerializeField]
	protected WidgetLocationMission _missionStatus;
	[SerializeField]
	protected WidgetBounty _bountyWidget;
	[SerializeField]
	protected WidgetMapTournament _tournamentWidget;
	// private fields
	private List<GameObject> _entryWidgets;
	private LocationConfig _location;
	private List<FishConfig> _regularFish;
	private List<FishConfig> _specialFish;
	private IEnumerable<Mission> _missions;
	
	public static ContentLocation Create (LocationConfig location)
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentLocation).ToString ())) as GameObject;
		return instance.GetComponent<ContentLocation> ().Setup (location);
	}
	
	protected ContentLocation Setup (LocationConfig location)
	{
		_location = location;
		
		// For an invalid location nothing is cached or set up and no tab is selected, so the
		// content is returned empty.
		if (location.IsValid()) {
			_regularFish = _location.GetRegularFishConfigs ();
			_specialFish = _location.GetSpecialFishConfigs ();
			_missions = Player.Current.Progress.GetMissions (location);

			if (_missionTabTitle != null) {
				_missionTabTitle.SetTextId ("txt_popupFishListMissions", InlineSpriteHelper.GetTMProSprite("Missions"));
			}
			
			if (_regularTabTitle != null) {
				_regularTabTitle.SetTextId ("txt_popupFishListRegular", InlineSpriteHelper.GetTMProSprite("FishRegular"));
			}
			if (_specialTabTitle != null) {
				_specialTabTitle.SetTextId ("txt_popupFishListSpecial", InlineSpriteHelper.GetTMProSprite("FishSpecial"));
			}
			
			if (_regularCollectedStatus != null) {
				_regularCollectedStatus.Setup (location, FishType.regular);
			}
			if (_specialCollectedStatus != null) {
				_specialCollectedStatus.Setup (location, FishType.special);
			}
			
			if (_missionStatus != null) {
				_missionStatus.Setup (location);
			}

			if (_missionBadge != null) {
				_missionBadge.Setup (_location);
			}
			
			// A location with 0 special fish configs shows only the missions and regular tabs.
			if (_specialTab != null && _specialFish.Count == 0) {
				_specialTab.gameObject.SetActive (false);
			}

			Tournament tournament = AutoSingleton<TournamentManager>.Instance.GetTournamentForLocation (_location);
			if (_tournamentWidget != null) {
				if (tournament != null) {
					_tournamentWidget.Setup (tournament);
				} else {
					_tournamentWidget.gameObject.SetActive (false);
				}
			}
			
			Mission bounty = AutoSingleton<BountiesManager>.Instance.GetBountyForLocation (_location);
			if (_bountyWidget != null) {
				if (bounty != null) {
					_bountyWidget.Setup (bounty);
				} else {
					_bountyWidget.gameObject.SetActive (false);
				}
			}
			
			InitTab ();
		}
		
		return this;
	}

	/// <summary>
	/// Picks the first tab with unfinished progress: missions while claimed progression is below 1,
	/// then regular fish while there are fewer profiles than configs, then special fish. For
	/// example, missions fully claimed and 4 of 6 regular fish found opens the regular tab.
	/// </summary>
	protected virtual void InitTab() {
		// Open specific tab based on progression
		if (Player.Current.Progress.GetMissionClaimedProgression(_location) < 1f) {
			OnTabSelected(_missionsTabId);
		} else if (Player.Current.FishBook.GetLocationRegularFishProfiles(_location).Count < _location.GetRegularFishConfigs().Count) {
			OnTabSelected(_regularTabId);
		} else if (Player.Current.FishBook.GetLocationSpecialFishProfiles(_location).Count < _location.GetSpecialFishConfigs().Count) {
			OnTabSelected(_specialTabId);
		} else {
			OnTabSelected(GetDefaultTabId());
		}
	}
	
	protected virtual string GetDefaultTabId() {
		return _missionsTabId;
	}
	
	private void RefreshContent(string tabId) {
		ClearEntries();

		if (tabId == _missionsTabId) {
			// _missions is enumerated anew each time the missions tab is rebuilt.
			List<WidgetMission> missionWidgets = new List<WidgetMission> ();
			foreach (Mission mission in _missions) {
				missionWidgets.Add(CreateMissionEntry (mission));
			}
			
			// sort missions
			missionWidgets.Sort( (WidgetMission x, WidgetMission y) => {
				return x.Mission.CompareTo(y.Mission);
			});
			
			// need to add entries in prefered order AFTER sorting them
			missionWidgets.ForEach( (WidgetMission w)=> {
				AddEntry(w.gameObject);
			});
		} else {
			// An id that matches neither fish tab leaves the list empty, so the scroll view is
			// only cleared.
			List<FishConfig> fishForTab = new List<FishConfig>();
			if (tabId == _regularTabId) {
				fishForTab = _regularFish;
			} else if (tabId == _specialTabId) {
				fishForTab = _specialFish;
			}
			
			foreach (FishConfig config in fishForTab) {
				WidgetFishListEntry entry = CreateFishEntry (config);
				AddEntry (entry.gameObject);
			}
		}

		// A normalized position of 1 scrolls the list back to the top after each rebuild.
		_scrollRect.verticalNormalizedPosition = 1f;
	}
	
	/// <summary>
	/// Fish the player already has a profile for get an entry built from that profile; all others
	/// get an entry built from the config alone.
	/// </summary>
	protected virtual WidgetFishListEntry CreateFishEntry(FishConfig config) {
		FishProfile profile = Player.Current.FishBook.GetFishProfile (config);
		if (profile != null) {
			return WidgetFishListEntry.Create (profile);
		} else {
			return WidgetFishListEntry.Create (config);			
		}
	}
	
	protected virtual WidgetMission CreateMissionEntry(Mission mission) {
		return WidgetMission.Create (mission);
	}

	private void AddEntry(GameObject entry) {
		// SetParent keeps the world position and scale by default, so the local scale is reset to
		// one afterwards to keep entries at their prefab size.
		entry.transform.SetParent (_scrollRect.content);
		entry.transform.localScale = Vector3.one;
		
		if(_entryWidgets == null)
			_entryWidgets = new List<GameObject>();
		
		_entryWidgets.Add(entry.gameObject);
	}

	private void ClearEntries ()
	{
		if (_entryWidgets != null) {
			foreach (GameObject entry in _entryWidgets) {
				Destroy (entry);
			}
			_entryWidgets.Clear();
		}
	}

	public void OnTabSelected (string tabId)
	{
		// Disable selected tab button so that its using the active background highlight
		// to show the active tab.
		if (_regularTab != null) {
			_regularTab.interactable = tabId != _regularTabId;
		}
		if (_specialTab != null) {
			_specialTab.interactable = tabId != _specialTabId;
		}
		if (_missionsTab != null) {
			_missionsTab.interactable = tabId != _missionsTabId;
		}
		
		RefreshContent (tabId);
	}
}
