using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One caught or seen fish: its species, a quality factor from 0 to 1 that sets its length, mass,
/// rating, power, XP and price, a visual scale and a timer.
/// </summary>
public class FishProfile : IComparable<FishProfile> {
	private float _factor;
	private float _scale;
	private Timer _timer;

	public FishProfile(FishConfig config, float factor, float scale, Timer timer) {
		Config = config;
		_factor = factor;
		_scale = scale;
		_timer = timer;
	}

	public FishConfig Config { get; private set; }

	/// <summary>
	/// Null for null data or data without a fish id.
	/// </summary>
	public static FishProfile FromJsonData(Hashtable data) {
		string fishId = JsonUtil.ExtractString(data, "FishId", null);
		if(string.IsNullOrEmpty(fishId)) {
			return null;
		}
		return new FishProfile(Databases.FishDB.GetFishConfig(fishId),
			JsonUtil.ExtractFloat(data, "Factor", 0f),
			JsonUtil.ExtractFloat(data, "Scale", 1f),
			Timer.FromJsonData(JsonUtil.ExtractHashtable(data, "Timer")));
	}

	public Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		data["FishId"] = Config.Id;
		data["Factor"] = _factor;
		data["Scale"] = _scale;
		if(_timer != null) {
			data["Timer"] = _timer.ToJsonData();
		}
		return data;
	}

	/// <summary>
	/// The higher factor is the better fish; any fish is better than none.
	/// </summary>
	public int CompareTo(FishProfile other) {
		return other == null ? 1 : _factor.CompareTo(other._factor);
	}

	public float GetFactor() {
		return _factor;
	}

	public Rating GetRating() {
		return FishFactory.FishGeneration.ComputeRatingFromFactor(_factor);
	}

	public float GetLength() {
		return Config.GetLength(_factor);
	}

	public float GetVisualScale() {
		return _scale;
	}

	/// <summary>
	/// From the species minimum at factor 0 up to twice that at factor 1.
	/// </summary>
	public int GetFishPower() {
		return Mathf.RoundToInt(Config.GetFishPowerMin() * (1f + _factor));
	}

	/// <summary>
	/// The base XP, up to twice that for a perfect fish.
	/// </summary>
	public int GetXP() {
		return Mathf.RoundToInt(Config.BaseXP * (1f + _factor));
	}

	/// <summary>
	/// The base price in coins, up to twice that for a perfect fish.
	/// </summary>
	public Inventory GetSellingPrice() {
		return GetPrice(_factor);
	}

	/// <summary>
	/// What the species is worth at its best.
	/// </summary>
	public Inventory GetMaxSellingPrice() {
		return GetPrice(1f);
	}

	/// <summary>
	/// The museum pays the value it gives the species, as MuseumProfile.GetFishValue does.
	/// </summary>
	public Inventory GetMuseumSellingPrice() {
		int basePrice = Databases.KeyValueDB.Get<int>(KeyValueKeys.MUSEUM.BASE_PRICE, 50);
		return new Inventory(LootDatabase.LOOT_COIN_ID, (int)Config.Rarity * basePrice);
	}

	private Inventory GetPrice(float factor) {
		return new Inventory(LootDatabase.LOOT_COIN_ID, Mathf.RoundToInt(Config.BasePrice * (1f + factor)));
	}
}
