using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds missions: a location's own missions from its fish, bounties for one fish, and saved
/// missions from their data.
/// </summary>
public static class MissionFactory {
	private const int CATCH_FISH_AMOUNT = 10;
	private const int CATCH_FISH_REWARD = 100;
	private const int CATCH_SPECIAL_REWARD = 200;

	/// <summary>
	/// Catch each regular fish of the location (twice its base price), catch ten fish there, and
	/// catch one of its special fish when it has some.
	/// </summary>
	public static List<Mission> CreateLocationMissions(LocationConfig location) {
		List<Mission> missions = new List<Mission>();
		foreach(FishConfig fish in location.GetRegularFishConfigs()) {
			missions.Add(new MissionCatchFishSpecific(CreateConfig(location.Id, MissionType.catchFishSpecific + "." + fish.Id), fish, fish.BasePrice * 2, null));
		}
		missions.Add(new Mission(CreateConfig(location.Id, MissionType.catchFish.ToString()), MissionType.catchFish, CATCH_FISH_AMOUNT, CATCH_FISH_REWARD, null));
		if(location.GetSpecialFishConfigs().Count > 0) {
			missions.Add(new Mission(CreateConfig(location.Id, MissionType.catchFishSpecial.ToString()), MissionType.catchFishSpecial, 1, CATCH_SPECIAL_REWARD, null));
		}
		return missions;
	}

	/// <summary>
	/// A bounty on one fish, found at the given location, worth three times its base price.
	/// </summary>
	public static Mission CreateBounty(FishConfig fish, LocationConfig location) {
		MissionConfig config = CreateConfig(location.Id, "bounty." + fish.Id);
		return new MissionCatchFishSpecific(config, fish, fish.BasePrice * 3, new EventContextIncomeBounty());
	}

	private static MissionConfig CreateConfig(string locationId, string name) {
		return new MissionConfig { Id = locationId + "." + name, LocationId = locationId };
	}

	/// <summary>
	/// A mission saved by Mission.ToJsonData; null for unreadable data or an unknown fish.
	/// </summary>
	public static Mission Create(Hashtable data, EventContextIncome context) {
		MissionConfig config = new MissionConfig {
			Id = JsonUtil.ExtractString(data, "Id"),
			LocationId = JsonUtil.ExtractString(data, "LocationId")
		};
		MissionType type = EnumUtil.Parse(JsonUtil.ExtractString(data, "Type"), MissionType.invalid);
		int reward = JsonUtil.ExtractInt(data, "Reward", 0);

		Mission mission = null;
		if(config.IsValid() && type == MissionType.catchFishSpecific) {
			FishConfig fish = Databases.FishDB.GetFishConfig(JsonUtil.ExtractString(data, "FishId"));
			if(fish.IsValid()) {
				mission = new MissionCatchFishSpecific(config, fish, reward, context);
			}
		} else if(config.IsValid() && (type == MissionType.catchFish || type == MissionType.catchFishSpecial)) {
			mission = new Mission(config, type, JsonUtil.ExtractInt(data, "Amount", 1), reward, context);
		}

		if(mission != null) {
			mission.LoadState(data);
		} else {
			Debug.LogWarning("Unable to read a saved mission");
		}
		return mission;
	}
}
