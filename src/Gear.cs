using System.Collections;

/// <summary>
/// An owned piece of gear: a config id, a unique id, a charge and an upgrade level. A charge of
/// int.MaxValue means unlimited.
/// </summary>
public class Gear {
	public Gear(string gearId, int charge, string uid, int upgradeLevel) {
		GearId = gearId;
		Charge = charge;
		UID = uid;
		UpgradeLevel = upgradeLevel;
	}

	public string GearId { get; private set; }

	public string UID { get; private set; }

	public int Charge { get; set; }

	public int UpgradeLevel { get; private set; }

	public GearConfig Config {
		get { return Databases.GearDB.GetGearConfig(GearId); }
	}

	public GearType Type {
		get { return Config.Type; }
	}

	/// <summary>
	/// Gear that wears out: not consumable, yet with a limited charge.
	/// </summary>
	public bool IsRepairable {
		get { return !Config.IsConsumable() && Charge != int.MaxValue; }
	}

	/// <summary>
	/// Null for null data or data without an id. A missing UID falls back to the config id.
	/// </summary>
	public static Gear FromJsonData(Hashtable data) {
		string gearId = JsonUtil.ExtractString(data, "Id", null);
		if(string.IsNullOrEmpty(gearId)) {
			return null;
		}
		return new Gear(gearId,
			JsonUtil.ExtractInt(data, "Charge", int.MaxValue),
			JsonUtil.ExtractString(data, "UID", gearId),
			JsonUtil.ExtractInt(data, "Upgrade", 0));
	}

	public Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		data["Id"] = GearId;
		data["UID"] = UID;
		data["Charge"] = Charge;
		data["Upgrade"] = UpgradeLevel;
		return data;
	}

	/// <summary>
	/// The config price counts one charge, e.g. 5 charges of a 10 coin bait cost 50 coins.
	/// </summary>
	public Price GetRefillPrice(int amount) {
		Price price = Config.Price;
		return new Price(price.LootId, price.Amount * amount);
	}

	private bool HasLimitedCharge() {
		return Config.IsConsumable() && Charge != int.MaxValue;
	}

	/// <summary>
	/// Gives back the charge taken by the last Consume.
	/// </summary>
	public void Refund() {
		if(HasLimitedCharge()) {
			Charge++;
			GameEvents.OnGearInventoryChanged(this, null);
		}
	}

	/// <summary>
	/// Takes one charge from consumable gear; unlimited gear is unchanged.
	/// </summary>
	public void Consume() {
		if(HasLimitedCharge() && Charge > 0) {
			Charge--;
			GameEvents.OnGearInventoryChanged(this, null);
		}
	}

	public bool IsFullyUpgraded() {
		return !Config.IsUpgradable() || UpgradeLevel >= Config.MaxUpgradeLevel;
	}

	/// <summary>
	/// Sold gear returns half of its price, in the price's loot.
	/// </summary>
	public Inventory GetSellInventory() {
		Price price = Config.Price;
		return new Inventory(price.LootId, price.Amount / 2);
	}
}
