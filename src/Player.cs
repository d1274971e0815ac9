using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's save root: one profile per feature, each saved under its own key. Player.Current is
/// the one playing; other players (a cloud snapshot, a friend's public data) are only read.
/// </summary>
public class Player {
	private const string PREFS_KEY = "Player";

	private static Player _current;

	private List<KeyValuePair<string, Profile>> _profiles = new List<KeyValuePair<string, Profile>>();

	private Player() {
	}

	public static Player Current {
		get { return _current; }
	}

	public PlayerLootProfile Loot { get; private set; }
	public PlayerProgressProfile Progress { get; private set; }
	public PlayerFishBookProfile FishBook { get; private set; }
	public PlayerGearProfile Gear { get; private set; }
	public PlayerMuseumsProfile Museums { get; private set; }
	public PlayerBountiesProfile Bounties { get; private set; }
	public PlayerLocationsProfile Locations { get; private set; }
	public PlayerShopProfile Shop { get; private set; }
	public PlayerStatsProfile Stats { get; private set; }
	public PlayerInvitesProfile Invites { get; private set; }
	public PlayerNewsFeedProfile NewsFeed { get; private set; }
	public PlayerAchievementsProfile Achievements { get; private set; }
	public PlayerAquariumProfile Aquarium { get; private set; }
	public PlayerRewardsProfile Rewards { get; private set; }
	public PlayerTournamentsProfile Tournaments { get; private set; }

	/// <summary>
	/// Reads the save in PlayerPrefs, or starts a new player, makes it current and inits its profiles.
	/// The previous current player, if any, stops following events.
	/// </summary>
	public static void LoadCurrent() {
		Hashtable data = null;
		if(PlayerPrefs.HasKey(PREFS_KEY)) {
			data = PlayerPrefs.GetString(PREFS_KEY).hashtableFromJson();
			if(data == null) {
				Debug.LogWarning("Unable to read the saved player, starting a new one");
			}
		}

		Player player = FromJsonData(data);
		if(_current != null) {
			_current.Clean();
		}
		_current = player;
		foreach(KeyValuePair<string, Profile> kvp in player._profiles) {
			kvp.Value.Init();
		}
	}

	/// <summary>
	/// A player from a full save; missing parts (or null data) start empty.
	/// </summary>
	public static Player FromJsonData(Hashtable data) {
		Player player = new Player();
		// Some profiles read Player.Current while they load (a museum reads the fish book), so the
		// player being built is current until its profiles exist.
		Player previous = _current;
		_current = player;
		try {
			player.Loot = player.Add("Loot", new PlayerLootProfile(Part(data, "Loot")));
			player.Progress = player.Add("Progress", new PlayerProgressProfile(player, Part(data, "Progress")));
			player.FishBook = player.Add("FishBook", new PlayerFishBookProfile(Part(data, "FishBook")));
			player.Gear = player.Add("Gear", new PlayerGearProfile(Part(data, "Gear")));
			player.Museums = player.Add("Museums", new PlayerMuseumsProfile(Part(data, "Museums")));
			player.Bounties = player.Add("Bounties", new PlayerBountiesProfile(Part(data, "Bounties")));
			player.Locations = player.Add("Locations", new PlayerLocationsProfile(Part(data, "Locations")));
			player.Shop = player.Add("Shop", new PlayerShopProfile(Part(data, "Shop")));
			player.Stats = player.Add("Stats", new PlayerStatsProfile(player, Part(data, "Stats")));
			player.Invites = player.Add("Invites", new PlayerInvitesProfile(Part(data, "Invites")));
			player.NewsFeed = player.Add("NewsFeed", new PlayerNewsFeedProfile(Part(data, "NewsFeed")));
			player.Achievements = player.Add("Achievements", new PlayerAchievementsProfile(player, Part(data, "Achievements")));
			player.Aquarium = player.Add("Aquarium", new PlayerAquariumProfile(Part(data, "Aquarium")));
			player.Rewards = player.Add("Rewards", new PlayerRewardsProfile(Part(data, "Rewards")));
			player.Tournaments = player.Add("Tournaments", new PlayerTournamentsProfile(Part(data, "Tournaments")));
		} finally {
			_current = previous;
		}
		return player;
	}

	/// <summary>
	/// A friend's player from their public data, which holds the same keys as a save (only some of
	/// them). It is not inited, so it follows no events.
	/// </summary>
	public static Player FromPublicData(Hashtable data) {
		return FromJsonData(data);
	}

	private static Hashtable Part(Hashtable data, string key) {
		return JsonUtil.ExtractHashtable(data, key, new Hashtable());
	}

	private T Add<T>(string key, T profile) where T : Profile {
		_profiles.Add(new KeyValuePair<string, Profile>(key, profile));
		return profile;
	}

	public Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		foreach(KeyValuePair<string, Profile> kvp in _profiles) {
			data[kvp.Key] = kvp.Value.ToJsonData();
		}
		return data;
	}

	public void Save() {
		PlayerPrefs.SetString(PREFS_KEY, ToJsonData().toJson());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stops every profile from following events, e.g. before another player becomes current.
	/// </summary>
	private void Clean() {
		foreach(KeyValuePair<string, Profile> kvp in _profiles) {
			kvp.Value.Clean();
		}
	}
}
