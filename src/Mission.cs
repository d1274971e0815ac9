using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A location mission or a bounty: catch an amount of fish of some kind, then claim a coin reward.
/// It is completed once the amount is reached, until it is claimed.
/// </summary>
public class Mission : IComparable<Mission> {
	private int _count;
	private int _rewardAmount;
	private EventContextIncome _context;

	public Mission(MissionConfig config, MissionType type, int amount, int rewardAmount, EventContextIncome context) {
		Config = config;
		Type = type;
		Amount = amount;
		_rewardAmount = rewardAmount;
		_context = context;
		IsNew = true;
	}

	public MissionConfig Config { get; private set; }

	protected MissionType Type { get; private set; }

	/// <summary>
	/// How many fish the mission asks for.
	/// </summary>
	protected int Amount { get; private set; }

	public bool IsClaimed { get; private set; }

	/// <summary>
	/// New until it makes progress.
	/// </summary>
	public bool IsNew { get; private set; }

	public bool IsCompleted {
		get { return _count >= Amount && !IsClaimed; }
	}

	/// <summary>
	/// Completed missions come first, then the furthest along.
	/// </summary>
	public int CompareTo(Mission other) {
		if(IsCompleted != other.IsCompleted) {
			return IsCompleted ? -1 : 1;
		}
		int progress = other.GetProgress().CompareTo(GetProgress());
		return progress != 0 ? progress : string.CompareOrdinal(Config.Id, other.Config.Id);
	}

	private float GetProgress() {
		return Amount > 0 ? (float)_count / Amount : 1f;
	}

	/// <summary>
	/// The text id is "txt_mission" and the type, e.g. txt_missionCatchFish, given the count and
	/// the amount.
	/// </summary>
	public virtual LocalizedText GetDescription() {
		return new LocalizedText("txt_mission" + StringUtil.UppercaseFirst(Type.ToString()), _count, Amount);
	}

	public IReward GetReward() {
		return new LootReward(new Inventory(LootDatabase.LOOT_COIN_ID, _rewardAmount), string.Empty, _context);
	}

	public void Claim() {
		if(IsCompleted) {
			IsClaimed = true;
			IsNew = false;
			GameEvents.OnMissionClaimed(this);
		}
	}

	/// <summary>
	/// A catch at a location counts when the mission accepts it, until the amount is reached.
	/// </summary>
	public void OnFishCaught(FishProfile fish, string locationId) {
		if(!IsClaimed && _count < Amount && Accepts(fish, locationId)) {
			_count++;
			IsNew = false;
			if(_count >= Amount) {
				GameEvents.OnMissionCompleted(this);
			}
		}
	}

	protected virtual bool Accepts(FishProfile fish, string locationId) {
		if(locationId != Config.LocationId) {
			return false;
		}
		return Type == MissionType.catchFish || (Type == MissionType.catchFishSpecial && fish.Config.IsSpecial());
	}

	public virtual Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		data["Id"] = Config.Id;
		data["LocationId"] = Config.LocationId;
		data["Type"] = Type.ToString();
		data["Amount"] = Amount;
		data["Count"] = _count;
		data["Reward"] = _rewardAmount;
		data["IsClaimed"] = IsClaimed;
		data["IsNew"] = IsNew;
		return data;
	}

	/// <summary>
	/// Restores the progress saved by ToJsonData.
	/// </summary>
	public void LoadState(Hashtable data) {
		_count = Mathf.Min(JsonUtil.ExtractInt(data, "Count", 0), Amount);
		IsClaimed = JsonUtil.ExtractBool(data, "IsClaimed", false);
		IsNew = JsonUtil.ExtractBool(data, "IsNew", true);
	}
}
