/*
 * Keeps loot amounts per loot id as Inventory values. Every change goes through Set, which ignores
 * negative totals, caps the amount at the config's MaxInventory and raises an inventory-changed
 * event with the actual difference. Ids never set read as a zero amount.
 */
using UnityEngine;
using System;

using System.Linq;
using System.Collections;
using System.Collections.Generic;

using BalanceData;

public class PlayerLootProfile : Profile {
	/// <summary>
	/// Entries are replaced with new Inventory objects in Set instead of being changed in place.
	/// </summary>
	private Dictionary<string, Inventory> _loot { get; set; }

    public PlayerLootProfile(Hashtable data) : base(data) {
		_loot = new Dictionary<string, Inventory>();
        if (data != null) {
            ArrayList l = JsonUtil.ExtractArrayList(data, "_loot");
            if (l != null) {
                foreach (object o in l) {
                    Hashtable item = o as Hashtable;
                    if (item != null) {
						Inventory inventory = Inventory.FromJsonData(item);
						if(inventory != null) {
							_loot.Add(inventory.LootId, inventory);
						}
                    }
                }
            }
        }
    }
    
    public override Hashtable ToJsonData() {
        Hashtable data = new Hashtable();
        data["Type"] = typeof(PlayerLootProfile).ToString();
        ArrayList l = new ArrayList();
        foreach (Inventory inventory in _loot.Values) {
            l.Add(inventory.ToJsonData());
        }
        data["_loot"] = l;

        return data;
    }
    
    public void Add(Inventory inventory, EventContext e) {
		string id = inventory.LootId;
		Inventory existent = Get(id);
		// A delta may be negative. For example, stored 5 plus -3 sets 2, while stored 2 plus -5
		// gives -3, which Set ignores.
		Set(new Inventory(id, existent.Amount + inventory.Amount), e);
    }
    
    public void Set(Inventory inventory, EventContext e) {
		// Ignore negative amounts
		if(inventory.Amount >= 0) {
			string id = inventory.LootId;
			int amount = inventory.Amount;
			
			LootConfig loot = Databases.LootDB.GetLootConfig(id);
			// A MaxInventory of 0 or less means no cap. With a cap of 99, current 90 and an Add of
			// 20, the total of 110 is stored as 99 and the event reports a delta of 9.
			int maxAmount = loot.MaxInventory > 0 ? loot.MaxInventory : int.MaxValue;
			amount = Mathf.Min(amount, maxAmount); // Use minimum of requested amount and max inventory
			
			int currentAmount = Get(id).Amount;
			
			Inventory newInventory = new Inventory(id, amount);
			_loot[id] = newInventory;
			
			int deltaAmount = amount - currentAmount;
			
			GameEvents.OnInventoryChanged(newInventory, deltaAmount, e);
		}
	}
	
	public Inventory Get(string id) {
		if(_loot.ContainsKey(id)) {
			return _loot[id];
		}
		
		// A fresh zero entry that is not stored, so lookups never add keys.
		return new Inventory(id, 0);
	}

	public bool HasCoinDoubler() {
		Inventory inventory = null;
		if(_loot.TryGetValue(LootDatabase.LOOT_COIN_DOUBLER_ID, out inventory)) {
			return inventory.Amount > 0;
		}
		return false;
	}
}
