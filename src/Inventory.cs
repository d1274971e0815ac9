using System.Collections;

/// <summary>
/// An amount of one loot id. A reference type: adding to Amount changes the shared instance.
/// </summary>
public class Inventory {
	public Inventory(string lootId, int amount) {
		LootId = lootId;
		Amount = amount;
	}

	public string LootId { get; private set; }

	public int Amount { get; set; }

	/// <summary>
	/// The loot's type from the loot table, e.g. LootDatabase.LOOTTYPE_TOURNAMENT for medals; empty
	/// for a loot the table lacks.
	/// </summary>
	public string LootType {
		get {
			string type = Databases.LootDB.GetLootConfig(LootId).Type;
			return type != null ? type : string.Empty;
		}
	}

	/// <summary>
	/// Null for null data or data without a loot id.
	/// </summary>
	public static Inventory FromJsonData(Hashtable data) {
		string lootId = JsonUtil.ExtractString(data, "Id", null);
		if(string.IsNullOrEmpty(lootId)) {
			return null;
		}
		return new Inventory(lootId, JsonUtil.ExtractInt(data, "Amount", 0));
	}

	public Hashtable ToJsonData() {
		Hashtable data = new Hashtable();
		data["Id"] = LootId;
		data["Amount"] = Amount;
		return data;
	}
}
