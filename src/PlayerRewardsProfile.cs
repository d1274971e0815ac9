using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The random rewards, handed out one after the other in table order, starting over at the end.
/// </summary>
public class PlayerRewardsProfile : Profile {
	private int _next;

	public PlayerRewardsProfile(Hashtable data) : base(data) {
		_next = JsonUtil.ExtractInt(data, "Next", 0);
	}

	public override Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		data["Next"] = _next;
		return data;
	}

	public void ClaimNextReward() {
		List<RandomRewardConfig> configs = new List<RandomRewardConfig>(Databases.RandomRewardDB.GetRandomRewardConfigs());
		if(configs.Count == 0) {
			Debug.LogWarning("No random reward to claim");
			return;
		}
		RandomRewardConfig config = configs[_next % configs.Count];
		_next = (_next + 1) % configs.Count;
		GameEvents.OnRandomRewardClaimed(config);
	}
}
