using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progression: the level reached with XP, the locations unlocked one after the other
/// in world and location table order, the missions of each location and the stars earned. A
/// location has three stars: all its missions claimed, all its regular fish and all its special
/// fish in the fish book. The next location unlocks once the latest one's missions are claimed.
/// </summary>
public class PlayerProgressProfile : Profile {
	// Level n needs XP_PER_LEVEL * n * (n - 1) / 2 XP: 0 for level 1, 100 for 2, 300 for 3, 600 for 4.
	private const int XP_PER_LEVEL = 100;

	private Player _player;
	private List<string> _unlockedLocations;
	private Dictionary<string, List<StarType>> _stars;
	private Dictionary<string, Hashtable> _savedMissions;
	private Dictionary<string, List<Mission>> _missions;

	public PlayerProgressProfile(Player player, Hashtable data) : base(data) {
		_player = player;
		_unlockedLocations = new List<string>();
		_stars = new Dictionary<string, List<StarType>>();
		_savedMissions = new Dictionary<string, Hashtable>();
		_missions = new Dictionary<string, List<Mission>>();

		ArrayList locations = JsonUtil.ExtractArrayList(data, "Locations");
		if(locations != null) {
			foreach(object o in locations) {
				string id = o as string;
				if(!string.IsNullOrEmpty(id) && !_unlockedLocations.Contains(id)) {
					_unlockedLocations.Add(id);
				}
			}
		}

		ArrayList stars = JsonUtil.ExtractArrayList(data, "Stars");
		if(stars != null) {
			foreach(object o in stars) {
				Hashtable star = o as Hashtable;
				string locationId = JsonUtil.ExtractString(star, "LocationId");
				StarType type;
				if(!string.IsNullOrEmpty(locationId) && Enum.TryParse(JsonUtil.ExtractString(star, "Type"), out type)) {
					AddStar(locationId, type);
				}
			}
		}

		ArrayList missions = JsonUtil.ExtractArrayList(data, "Missions");
		if(missions != null) {
			foreach(object o in missions) {
				Hashtable mission = o as Hashtable;
				string id = JsonUtil.ExtractString(mission, "Id");
				if(!string.IsNullOrEmpty(id)) {
					_savedMissions[id] = mission;
				}
			}
		}

		// The first location is always open.
		List<LocationConfig> all = GetLocations();
		if(_unlockedLocations.Count == 0 && all.Count > 0) {
			_unlockedLocations.Add(all[0].Id);
		}
	}

	public override Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		data["Locations"] = new ArrayList(_unlockedLocations);

		ArrayList stars = new ArrayList();
		foreach(KeyValuePair<string, List<StarType>> kvp in _stars) {
			foreach(StarType type in kvp.Value) {
				Hashtable star = new Hashtable();
				star["LocationId"] = kvp.Key;
				star["Type"] = type.ToString();
				stars.Add(star);
			}
		}
		data["Stars"] = stars;

		foreach(List<Mission> list in _missions.Values) {
			foreach(Mission mission in list) {
				_savedMissions[mission.Config.Id] = mission.ToJsonData();
			}
		}
		data["Missions"] = new ArrayList(_savedMissions.Values);
		return data;
	}

	protected override void RegisterEvents() {
		GameEvents.MessageEvent += OnMessage;
		GameEvents.FishBookFishUpdatedEvent += OnFishBookFishUpdated;
		GameEvents.MissionRedeemedEvent += OnMissionRedeemed;
	}

	protected override void UnregisterEvents() {
		GameEvents.MessageEvent -= OnMessage;
		GameEvents.FishBookFishUpdatedEvent -= OnFishBookFishUpdated;
		GameEvents.MissionRedeemedEvent -= OnMissionRedeemed;
	}

	/// <summary>
	/// Every location, world by world in the world table's order, each world's in the location
	/// table's order.
	/// </summary>
	private static List<LocationConfig> GetLocations() {
		List<LocationConfig> locations = new List<LocationConfig>();
		foreach(WorldConfig world in Databases.WorldDB.GetWorldConfigs()) {
			foreach(LocationConfig location in Databases.LocationDB.GetLocationConfigs()) {
				if(location.WorldId == world.Id) {
					locations.Add(location);
				}
			}
		}
		return locations;
	}

	public int GetLevel() {
		int xp = _player.Loot.Get(LootDatabase.LOOT_XP_ID).Amount;
		int level = 1;
		while(xp >= XP_PER_LEVEL * level * (level + 1) / 2) {
			level++;
		}
		return level;
	}

	#region Locations
	public string GetLatestLocationId() {
		return _unlockedLocations.Count > 0 ? _unlockedLocations[_unlockedLocations.Count - 1] : null;
	}

	public bool IsLocationUnlocked(LocationConfig location) {
		return _unlockedLocations.Contains(location.Id) || AutoSingleton<CheatsManager>.Instance.UnlockEverything.Enabled;
	}

	public bool IsWorldUnlocked(WorldConfig world) {
		foreach(string id in _unlockedLocations) {
			if(Databases.LocationDB.GetLocationConfig(id).WorldId == world.Id) {
				return true;
			}
		}
		return false;
	}

	public IEnumerable<LocationConfig> GetUnlockedLocations() {
		return GetLocations().FindAll(l => _unlockedLocations.Contains(l.Id));
	}

	/// <summary>
	/// Unlocks the locations following the latest one while the latest one has all its missions
	/// claimed. Each unlock shows a popup, and the first location of a world unlocks the world.
	/// </summary>
	public void TryUnlockNextLocation() {
		List<LocationConfig> locations = GetLocations();
		int latest = locations.FindIndex(l => l.Id == GetLatestLocationId());
		while(latest >= 0 && latest + 1 < locations.Count && GetMissionClaimedProgression(locations[latest]) >= 1f) {
			Unlock(locations[latest + 1]);
			latest++;
		}
	}

	private void Unlock(LocationConfig location) {
		WorldConfig world = Databases.WorldDB.GetWorldConfig(location.WorldId);
		bool newWorld = !IsWorldUnlocked(world);
		_unlockedLocations.Add(location.Id);
		AutoSingleton<PopupManager>.Instance.Push(PopupLocationUnlocked.Create(location), PopupPriority.normal);
		if(newWorld) {
			GameEvents.OnWorldUnlocked(world);
		}
		CheckStars(location);
	}
	#endregion

	#region Missions
	private List<Mission> GetMissionList(LocationConfig location) {
		List<Mission> missions;
		if(!_missions.TryGetValue(location.Id, out missions)) {
			missions = MissionFactory.CreateLocationMissions(location);
			foreach(Mission mission in missions) {
				Hashtable saved;
				if(_savedMissions.TryGetValue(mission.Config.Id, out saved)) {
					mission.LoadState(saved);
				}
			}
			_missions[location.Id] = missions;
		}
		return missions;
	}

	/// <summary>
	/// The location's missions not yet claimed.
	/// </summary>
	public IEnumerable<Mission> GetMissions(LocationConfig location) {
		return GetMissionList(location).FindAll(m => !m.IsClaimed);
	}

	/// <summary>
	/// The share of the location's missions claimed, from 0 to 1 (1 for a location without any).
	/// </summary>
	public float GetMissionClaimedProgression(LocationConfig location) {
		List<Mission> missions = GetMissionList(location);
		if(missions.Count == 0) {
			return 1f;
		}
		return (float)missions.FindAll(m => m.IsClaimed).Count / missions.Count;
	}

	/// <summary>
	/// A catch counts for the missions of the location being played and for the bounties.
	/// </summary>
	private void OnMessage(Message msg) {
		FishEntity fish = msg is MessageCatchedEntity ? msg.To as FishEntity : null;
		if(fish != null && GameManager.IsCreated() && GameManager.Instance.Location != null) {
			LocationConfig location = GameManager.Instance.Location.Config;
			List<Mission> missions = new List<Mission>(GetMissionList(location));
			missions.AddRange(_player.Bounties.GetCurrentBounties());
			foreach(Mission mission in missions) {
				mission.OnFishCaught(fish.Profile, location.Id);
			}
		}
	}

	private void OnMissionRedeemed(Mission mission, List<IReward> rewards) {
		LocationConfig location = mission.Config.Location;
		if(location.IsValid()) {
			CheckStars(location);
		}
	}
	#endregion

	#region Stars
	public int GetGlobalProgressionCount() {
		int count = 0;
		foreach(List<StarType> stars in _stars.Values) {
			count += stars.Count;
		}
		return count;
	}

	private bool AddStar(string locationId, StarType type) {
		List<StarType> stars;
		if(!_stars.TryGetValue(locationId, out stars)) {
			stars = new List<StarType>();
			_stars[locationId] = stars;
		}
		if(stars.Contains(type)) {
			return false;
		}
		stars.Add(type);
		return true;
	}

	private void OnFishBookFishUpdated(FishProfile newProfile, FishProfile oldProfile) {
		foreach(string locationId in newProfile.Config.LocationIds) {
			CheckStars(Databases.LocationDB.GetLocationConfig(locationId));
		}
	}

	/// <summary>
	/// Awards the stars an unlocked location has newly earned; each raises the star count event
	/// with the new total.
	/// </summary>
	private void CheckStars(LocationConfig location) {
		if(!IsLocationUnlocked(location)) {
			return;
		}

		PlayerFishBookProfile book = _player.FishBook;
		int regular = location.GetRegularFishConfigs().Count;
		int special = location.GetSpecialFishConfigs().Count;
		TryAward(location, StarType.Mission, GetMissionClaimedProgression(location) >= 1f);
		TryAward(location, StarType.RegularFish, regular > 0 && book.GetLocationRegularFishProfiles(location).Count >= regular);
		TryAward(location, StarType.SpecialFish, special > 0 && book.GetLocationSpecialFishProfiles(location).Count >= special);
	}

	private void TryAward(LocationConfig location, StarType type, bool earned) {
		if(earned && AddStar(location.Id, type)) {
			GameEvents.OnStarCountChanged(location.Id, type, GetGlobalProgressionCount());
		}
	}
	#endregion
}
