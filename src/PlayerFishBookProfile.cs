/*
 * Builds the player's fish book from saved data: the best catch of each fish, the best bite
 * encounter of each fish, and the best claimed reward rating per fish book. Game messages keep the
 * catch and encounter maps current, and only a stronger profile replaces a stored one. The same
 * catch path also records first-time fish and an electric-fish flag. Query methods filter the book
 * by location or world through the location and fish book databases and add up ratings as fisher
 * scores. ToJsonData writes the three collections back under the keys the constructor reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


public class PlayerFishBookProfile : Profile
{
	private Dictionary<string, FishProfile> _book;
	private Dictionary<string, FishProfile> _encounters;
	private Dictionary<string, Rating> _rewards;
	private List<FishProfile> _newFish;
	/// <summary>
	/// Null means the answer has not been computed yet; HasCaughtElectricFish fills it in on first
	/// use.
	/// </summary>
	private bool? _hasCaughtElectricFish;

	public PlayerFishBookProfile(Hashtable data)
		:base(data)
	{
		_book = new Dictionary<string, FishProfile>();
		_encounters = new Dictionary<string, FishProfile>();
		_rewards = new Dictionary<string, Rating>();
		_newFish = new List<FishProfile>();

		ExtractFishDictionary(_book, data, "Book");
		ExtractFishDictionary(_encounters, data, "Encounters");

		var rewardsArray = JsonUtil.ExtractArrayList(data, "Rewards");
		if(rewardsArray != null)
		{
			foreach(var o in rewardsArray)
			{
				var reward = o as Hashtable;
				var fishBookId = JsonUtil.ExtractString(reward, "FishBookId");
				// A missing rating defaults to "D", and the parse falls back to Rating.D as well.
				var rating = EnumUtil.Parse(JsonUtil.ExtractString(reward, "Rating", "D"), Rating.D);

				// Uses Add, so a FishBookId that appears twice in the saved data throws instead of
				// being overwritten.
				_rewards.Add(fishBookId, rating);
			}
		}
	}

	private void ExtractFishDictionary(Dictionary<string, FishProfile> dict, Hashtable data, string key)
	{
		var array = JsonUtil.ExtractArrayList(data, key);
		if(array != null)
		{
			foreach(var o in array)
			{
				var fishProfileData = o as Hashtable;
				if(fishProfileData != null)
				{
					var fishProfile = FishProfile.FromJsonData(fishProfileData);
					if(fishProfile != null)
					{
						var fishConfig = fishProfile.Config;
						// Entries whose config fails IsValid are skipped, so saved data for fish
						// missing from the config drops out on load. A duplicate fish id reaching
						// Add throws.
						if(fishConfig.IsValid())
						{
							dict.Add(fishProfile.Config.Id, fishProfile);
						}
					}
				}
			}
		}
	}

	protected override void RegisterEvents()
	{
		GameEvents.MessageEvent += OnMessage;
		GameEvents.FishBookEntryRewardClaimedEvent += OnFishbookRewardClaimed;
	}

	protected override void UnregisterEvents()
	{
		GameEvents.MessageEvent -= OnMessage;
		GameEvents.FishBookEntryRewardClaimedEvent -= OnFishbookRewardClaimed;
	}

	public override Hashtable ToJsonData()
	{
		var data = new Hashtable();

		SaveFishDictionary(_book, data, "Book");
		SaveFishDictionary(_encounters, data, "Encounters");

		var rewardsArray = new ArrayList();
		foreach(var kvp in _rewards)
		{
			var pair = new Hashtable();
			pair["FishBookId"] = kvp.Key;
			// Stored as the enum name, the form the constructor parses back.
			pair["Rating"] = kvp.Value.ToString();
			rewardsArray.Add(pair);
		}
		data["Rewards"] = rewardsArray;

		return data;
	}

	private void SaveFishDictionary(Dictionary<string, FishProfile> dict, Hashtable data, string key)
	{
		var array = new ArrayList();
		foreach(var fp in dict.Values)
		{
			array.Add(fp.ToJsonData());
		}
		data[key] = array;
	}

	private void OnMessage(Message msg)
	{
		if(msg is MessageCatchedEntity)
		{
			// For a catch the fish is the message's target.
			var fe = msg.To as FishEntity;
			if(fe != null)
			{
				AddFish(fe.Profile);
			}
		}
		else if(msg is MessageFishBite)
		{
			// For a bite the fish is the message's sender, unlike the catch case.
			var fe = msg.From as FishEntity;
			if(fe != null)
			{
				AddFishEncounter(fe.Profile);
			}
		}
	}

	private void OnFishbookRewardClaimed(FishBookConfig config, Rating rewardRating)
	{
		// Replaces any earlier rating for this book without comparing, so the last claimed rating
		// is the one kept.
		_rewards[config.Id] = rewardRating;
	}

	public int GetAvailableRewardCount()
	{
		int count = 0;
		foreach(var wc in Databases.WorldDB.GetWorldConfigs())
		{
			count += GetAvailableRewardCount(wc);
		}
		return count;
	}

	public int GetAvailableRewardCount(WorldConfig world)
	{
		int count = 0;
		var fishbooks = Databases.FishBookDB.GetFishBookConfigsFromWorldId(world.Id);
		foreach(var c in fishbooks)
		{
			// Each fish book is checked through a new MuseumCollection wrapper; this profile's own
			// data is not read here.
			var collection = new MuseumCollection(c);
			if(collection.CanClaimNextReward())
				++count;
		}
		return count;
	}

	private List<FishProfile> GetFishProfiles(FishBookConfig config)
	{
		var fishProfiles = new List<FishProfile>();
		foreach(var fp in _book.Values)
		{
			if(config.Fishes.Contains(fp.Config.Id))
			{
				fishProfiles.Add(fp);
			}
		}
		return fishProfiles;
	}

	public FishProfile GetFishEncounter(string id)
	{
		if(_encounters.ContainsKey(id))
		{
			return _encounters[id];
		}

		return null;
	}

	/// <summary>
	/// Stores fp if its id is absent or if fp.CompareTo(existing) is positive, and returns whether
	/// it stored it. Equal or weaker profiles leave the entry unchanged and return false.
	/// </summary>
	private bool AddFishToDictionary(Dictionary<string, FishProfile> dict, FishProfile fp)
	{
		var fishId = fp.Config.Id;
		if(dict.ContainsKey(fishId))
		{
			var existing = dict[fishId];
			if(fp.CompareTo(existing) > 0)
			{
				dict[fishId] = fp;
				return true;
			}
		}
		else
		{
			dict[fishId] = fp;
			return true;
		}

		return false;
	}

	private void AddFishEncounter(FishProfile fp)
	{
		AddFishToDictionary(_encounters, fp);
	}

	public void CheatAddFish(FishProfile fp)
	{
	}

	private void AddFish(FishProfile fp)
	{
		bool isNew = !_book.ContainsKey(fp.Config.Id);
		FishProfile prev = null;

		if(fp.Config.Element == Element.Electric)
		{
			// Set before the dictionary update so the cached flag stays true even if this catch
			// does not beat the stored profile.
			_hasCaughtElectricFish = true;
		}

		if(!isNew)
		{
			// The previous entry is captured before AddFishToDictionary can replace it, so the
			// update event gets both old and new; prev stays null for a first catch.
			prev = _book[fp.Config.Id];
		}

		bool added = AddFishToDictionary(_book, fp);

		if(added)
		{
			if(isNew)
			{
				_newFish.Add(fp);
			}

			// Raised only when the stored profile actually changed, whether it was new or
			// improved.
			GameEvents.OnFishBookFishUpdated(fp, prev);
		}
	}

	public bool IsNewFish(FishProfile fp)
	{
		return _newFish.Contains(fp);
	}

	public void ClearNewFish()
	{
		_newFish.Clear();
	}

	public bool IsFishInBook(FishProfile fp)
	{
		string key = fp.Config.Id;
		if(_book.ContainsKey(key))
		{
			var p = _book[key];
			// True only when fp is the stored entry itself as judged by ==, not merely another
			// profile with the same id.
			return fp == p;
		}
		return false;
	}

	public List<FishProfile> GetLocationFishProfiles(LocationConfig location)
	{
		var profiles = new List<FishProfile>();
		foreach(var fp in _book.Values)
		{
			if(fp.Config.LocationIds.Contains(location.Id))
			{
				profiles.Add(fp);
			}
		}
		return profiles;
	}

	public List<FishProfile> GetLocationRegularFishProfiles(LocationConfig location)
	{
		var profiles = GetLocationFishProfiles(location);
		// Works on the fresh list from GetLocationFishProfiles, so removing entries does not touch
		// the book.
		profiles.RemoveAll(fp => fp.Config.IsSpecial());
		return profiles;
	}

	public List<FishProfile> GetLocationSpecialFishProfiles(LocationConfig location)
	{
		var profiles = GetLocationFishProfiles(location);
		profiles.RemoveAll(fp => !fp.Config.IsSpecial());
		return profiles;
	}

	public List<FishProfile> GetWorldFishProfiles(WorldConfig world)
	{
		List<FishProfile> profiles = new List<FishProfile>();
		foreach(var fp in _book.Values)
		{
			foreach(var l in fp.Config.LocationIds)
			{
				// A fish listed in several locations of the same world is added once thanks to the
				// Contains check.
				if(Databases.LocationDB.GetLocationConfig(l).WorldId == world.Id && !profiles.Contains(fp))
				{
					profiles.Add(fp);
				}
			}
		}
		return profiles;
	}

	public List<FishProfile> GetWorldRegularFishProfiles(WorldConfig world)
	{
		var profiles = GetWorldFishProfiles(world);
		profiles.RemoveAll(fp => fp.Config.IsSpecial());
		return profiles;
	}

	public List<FishProfile> GetWorldSpecialFishProfiles(WorldConfig world)
	{
		var profiles = GetWorldFishProfiles(world);
		profiles.RemoveAll(fp => !fp.Config.IsSpecial());
		return profiles;
	}

	public List<FishProfile> GetBookAllFishProfiles(WorldConfig world)
	{
		List<FishProfile> profiles = new List<FishProfile>();
		var worldFishBooks = Databases.FishBookDB.GetFishBookConfigsFromWorldId(world.Id);
		foreach(var fp in _book.Values)
		{
			foreach(var fb in worldFishBooks)
			{
				if(fb.Fishes.Contains(fp.Config.Id))
				{
					profiles.Add(fp);
					// Stops at the first matching fish book, so a fish listed in two books of the
					// world appears once.
					break;
				}
			}
		}
		return profiles;
	}

	public FishProfile GetFishProfile(FishConfig fc)
	{
		return GetFishProfile(fc.Id);
	}

	public FishProfile GetFishProfile(string fishId)
	{
		FishProfile profile = null;
		_book.TryGetValue(fishId, out profile);
		return profile;
	}

	public IEnumerable<FishProfile> GetFishProfiles()
	{
		return _book.Values;
	}

	public FishProfile GetRandomFishProfile()
	{
		List<FishProfile> profList = new List<FishProfile>(GetFishProfiles());

		if(profList.Count > 0)
		{
			// Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
			// Count-1.
			return profList[Random.Range(0,profList.Count)];
		}
		else
		{
			return null;
		}
	}

	public Rating GetBestClaimedRewardRating(string fishBookId)
	{
		var rating = Rating.None;
		// A miss leaves rating at the type default, so None is returned explicitly.
		if(!_rewards.TryGetValue(fishBookId, out rating))
		{
			return Rating.None;
		}

		return rating;
	}

	public Rating GetWorldRating(WorldConfig world)
	{
		var worldFishProfiles = GetBookAllFishProfiles(world);
		var rating = Rating.None;

		foreach(FishProfile fp in worldFishProfiles)
		{
			// Keeps the lowest rating in enum order over the fish in the world's books; None is
			// returned when none of them has been caught.
			if(rating == Rating.None || fp.GetRating() < rating)
			{
				rating = fp.GetRating();
			}
		}

		return rating;
	}

	public int GetLocationFisherScore(LocationConfig location)
	{
		int score = 0;
		foreach(var fp in _book.Values)
		{
			if(fp.Config.LocationIds.Contains(location.Id))
			{
				score += fp.GetRating().GetFisherScoreValue();
			}
		}
		return score;
	}

	public int GetWorldFisherScore(WorldConfig world)
	{
		int score = 0;
		foreach(var fp in _book.Values)
		{
			foreach(var l in fp.Config.LocationIds)
			{
				if(Databases.LocationDB.GetLocationConfig(l).WorldId == world.Id)
				{
					score += fp.GetRating().GetFisherScoreValue();
					// The break counts each fish once even when several of its locations are in
					// this world; GetLocationFisherScore needs no such guard because it checks one
					// location.
					break;
				}
			}
		}
		return score;
	}

	public int GetTotalFisherScore()
	{
		int score = 0;
		foreach(var fp in _book.Values)
		{
			score += fp.GetRating().GetFisherScoreValue();
		}
		return score;
	}

	public bool HasCaughtElectricFish()
	{
		if(!_hasCaughtElectricFish.HasValue)
		{
			var fishProfiles = GetFishProfiles();
			// Starts at false and scans the book once; later electric catches set the flag true in
			// AddFish.
			_hasCaughtElectricFish = false;
			foreach(var fp in fishProfiles)
			{
				if(fp.Config.Element == Element.Electric)
				{
					_hasCaughtElectricFish = true;
					break;
				}
			}
		}

		return _hasCaughtElectricFish.Value;
	}
}
