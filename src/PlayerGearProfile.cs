/*
 * Keeps the player's owned gear keyed by UID and at most one equipped gear per GearType, and
 * converts both to and from a Hashtable. Add, Remove and TryEquip keep the two maps in step: new
 * gear fills an empty slot, and removing equipped gear looks for a same-type gear with
 * int.MaxValue charge to put in its place. Init seeds the default gear after loading, and the
 * equipped list is cached until the next equip. TryCast checks that all equipped gear is usable
 * before it consumes any. The profile also tracks newly gained customizations and a snapshot of
 * affordable upgrades, so that new ones can be reported.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;

public class PlayerGearProfile : Profile {	
	/// <summary>
	/// Owned gear keyed by UID. Adding a UID that is already present adds the incoming charge to
	/// the stored gear instead of making a second entry.
	/// </summary>
	private Dictionary<string, Gear> _gearInventory;
	/// <summary>
	/// At most one gear per type. Values are gear objects taken from _gearInventory.
	/// </summary>
	private Dictionary<GearType, Gear> _equipped;
	
	/// <summary>
	/// Snapshot of affordable upgradable types taken by UpdateLastViewedUpgrades.
	/// GetNewUpgradableGearTypes reports only the types that are not in it.
	/// </summary>
	private List<GearType> _lastUpgradables;
	private List<ProductConfig> _lastCustomizations;
	/// <summary>
	/// Configs of non-default customizations whose first copy has just been added. An entry is
	/// dropped when gear of that config is equipped.
	/// </summary>
	private List<GearConfig> _newCustomizations;

	/// <summary>
	/// Built lazily by GetEquipped and reset to null by TryEquip, so the next call rebuilds it from
	/// _equipped.
	/// </summary>
	private List<Gear> _equippedListCache = null;

	public PlayerGearProfile(Hashtable data) : base(data) {
		_gearInventory = new Dictionary<string, Gear>();
		_equipped = new Dictionary<GearType, Gear>();
		_lastUpgradables = new List<GearType>();
		_newCustomizations = new List<GearConfig>();

		// The inventory is loaded first because the equipped entries below refer to inventory
		// UIDs.
		ArrayList inventory = JsonUtil.ExtractArrayList(data, "_gearInventory");
		if(inventory != null) {
			foreach(object item in inventory) {
				Hashtable gearData = item as Hashtable;
				
				Gear gear = Gear.FromJsonData(gearData);
				// Entries that fail to parse or carry the invalid config id are dropped. A later
				// entry with the same UID overwrites an earlier one.
				if(gear != null && gear.GearId != GearConfig.Invalid.Id) {
					_gearInventory[gear.UID] = gear;
				}
			}
        }

        ArrayList gears = JsonUtil.ExtractArrayList(data, "_equipped");
        if(gears != null) {
			foreach(object item in gears) {
				Hashtable gearData = item as Hashtable;
				// A missing GearType key reads as the string of GearType.invalid, so that entry is
				// skipped with a warning.
				GearType type = EnumUtil.Parse<GearType>(JsonUtil.ExtractString(gearData, "GearType", GearType.invalid.ToString()), GearType.invalid, true);
				
				if(type != GearType.invalid) {
					string uid = JsonUtil.ExtractString(gearData, "Id");
					
					// The saved Id is normally a UID. If it is not found, it is read as a config
					// id and the first inventory gear of that config is equipped.
					if(_gearInventory.ContainsKey(uid)) {
						_equipped.Add(type, _gearInventory[uid]);
					} else {
						GearConfig config = Databases.GearDB.GetGearConfig(uid);
						List<Gear> owned = GetInventoryById(config.Id);
						
						if(config.IsValid() && owned.Count > 0) {
							_equipped.Add(type, owned[0]);
						} else {
							Debug.LogWarning("Can't equip unowned gear id: " + uid);
						}
					}
				} else {
					Debug.LogWarning("Unable to read equipped gear");
				}
			}
        }
    }
	
	public override void Init() {
		// Each default is created with int.MaxValue charge. That value is what Remove looks for
		// when it picks a replacement for removed equipped gear.
		ForceGear(GearFactory.CreateGear("gearCharacterHunter", int.MaxValue, "defaultCharacter"));
		ForceGear(GearFactory.CreateGear("gearCharacterPenny", int.MaxValue, "defaultCharacterAlt"));
		ForceGear(GearFactory.CreateGear("gearRod1", int.MaxValue, "defaultRod"));
		ForceGear(GearFactory.CreateGear("gearReel1", int.MaxValue, "defaultReel"));
		ForceGear(GearFactory.CreateGear("gearLine1", int.MaxValue, "defaultLine"));
		ForceGear(GearFactory.CreateGear("gearBaitWorld0Basic", int.MaxValue, "defaultBait"));
		ForceGear(GearFactory.CreateGear("gearGloves1", int.MaxValue, "defaultGloves"));
		ForceGear(GearFactory.CreateGear("gearBoatRaft", int.MaxValue, "defaultBoat"));
		ForceGear(GearFactory.CreateGear("gearHatDefault", int.MaxValue, "defaultHat"));

		// Each bait config other than the default bait that has no owned copy gets a zero-charge
		// entry. ToJsonData does not save zero-charge bait, so these entries are recreated on each
		// Init.
		foreach(GearConfig gearConfig in Databases.GearDB.GetGearConfigs()) {
			if(gearConfig.Type == GearType.bait && gearConfig.Id != "gearBaitWorld0Basic" && GetUniqueGearCount(gearConfig.Id) == 0) {
				Add(GearFactory.CreateGear(gearConfig.Id, 0, gearConfig.Id), null);
			}
		}

		base.Init();
	}
	
	/// <summary>
	/// A default gear not yet owned is added, and Add equips it if its slot is empty. An owned
	/// default is equipped only when its slot is empty. Otherwise nothing changes.
	/// </summary>
	private void ForceGear(Gear gear) {
		if(!_gearInventory.ContainsKey(gear.UID)) {
			Add(gear, null);
		} else if(!_equipped.ContainsKey(gear.Type)) {
			Debug.Log("Equipping defautl gear in " + gear.Type + " : " + gear.UID);
			TryEquip(gear.UID);
		}
	}

    public override Hashtable ToJsonData() {
        var data = new Hashtable();
        data["Type"] = typeof(PlayerGearProfile).ToString();

        // Save inventory
        var saveInventory = new ArrayList();
        foreach(Gear gear in _gearInventory.Values) {
			// Bait with zero charge is not written out.
			if(gear.Type != GearType.bait || gear.Charge != 0)
				saveInventory.Add(gear.ToJsonData());
        }
        data["_gearInventory"] = saveInventory;

        // Save equipped
        var saveEquipped = new ArrayList();
        foreach(var kvp in _equipped) {
            var equippedData = new Hashtable();
            equippedData["GearType"] = kvp.Key.ToString();
            // The equipped gear is saved by UID. The constructor resolves it back, and if the UID
            // is not owned it treats the value as a config id.
            equippedData["Id"] = kvp.Value.UID;
            saveEquipped.Add(equippedData);
        }
        data["_equipped"] = saveEquipped;

        return data;
    }
    
    protected override void RegisterEvents() {
		// After an upgrade, a new snapshot is taken so that types affordable right now stop
		// counting as new.
		GameEvents.GearUpgradedEvent += OnGearUpgraded; // Clear lastSeen upgrades
		base.RegisterEvents();
    }
    
    protected override void UnregisterEvents() {
		GameEvents.GearUpgradedEvent -= OnGearUpgraded;
		base.UnregisterEvents();
    }
    
    private void OnGearUpgraded(Gear gear, Price price) {
		UpdateLastViewedUpgrades();
    }
	
	/// <summary>
	/// For a new UID the gear is stored, equipped if its slot is empty, and flagged as a new
	/// customization when it is the first of a non-default customization config. The count of 1
	/// includes the gear just stored. For a known UID only the charge is merged, and the passed
	/// object is not kept.
	/// </summary>
	public void Add(Gear gear, EventContextIncome e) {
		if(gear != null) {
			if(!_gearInventory.ContainsKey(gear.UID)) {
				_gearInventory[gear.UID] = gear;
				
				if(!_equipped.ContainsKey(gear.Type)) {
					TryEquip(gear.UID);
				}
				if( gear.Config.IsCustomization()
				 && !Databases.GearDB.IsDefaultCustomization(gear.Config)
				 && GetUniqueGearCount(gear.Config.Id) == 1) {
					_newCustomizations.Add(gear.Config);
				}
				GameEvents.OnGearInventoryAdded(gear, e);
			} else {
				Gear repeat = _gearInventory[gear.UID];
				repeat.Charge += gear.Charge;
				GameEvents.OnGearInventoryChanged(repeat, e);
			}
		}
	}
	
	public void Remove(Gear gear) {
		_gearInventory.Remove(gear.UID);
		GameEvents.OnGearInventoryChanged(gear, null);
		// If the removed gear still fills its slot, the first same-type gear with int.MaxValue
		// charge, such as a default from Init, is equipped in its place.
		if(_equipped.ContainsKey(gear.Type) && _equipped[gear.Type].UID == gear.UID) {
			List<Gear> list = GetInventoryByType(gear.Type);
			Gear replacement = list.Find(delegate(Gear g){
				return g.Charge == int.MaxValue;
			});
			
			if(replacement != null) {
				TryEquip(replacement);
			}
		}
	}
	
	/// <summary>
	/// Looks up the UID in the inventory. Gear that is not owned logs a warning and returns false
	/// without touching the slots.
	/// </summary>
	public bool TryEquip(string uid) {
		Gear gear = null;
		_gearInventory.TryGetValue(uid, out gear);
		
		if(gear != null) {
			return TryEquip(gear);
		}

		Debug.LogWarning("Trying to equip a gear that is not in inventory : " + uid);
		return false;
	}
	
	private bool TryEquip(Gear gear) {
		// The cheat bypasses the level check. When the check fails, nothing changes and the method
		// returns false.
		if(Player.Current.Progress.GetLevel() >= gear.Config.RequiredLevel || AutoSingleton<CheatsManager>.Instance.UnlockEverything.Enabled) {
			if(!_equipped.ContainsKey(gear.Type)) {
				_equipped.Add(gear.Type, gear);
			} else {
				// Remove last equipped gear if it's fully consumed
				Gear last = _equipped[gear.Type];
				
				// The slot is reassigned before Remove(last), so Remove sees that last is no
				// longer equipped and does not look for a replacement. Equipping the gear already
				// in the slot keeps it.
				_equipped[gear.Type] = gear;
				if(last != null && last != gear) {
					// Upgradable gear that is swapped out is always removed from the inventory.
					// Other gear is removed only if it is not repairable, not consumable and has
					// charge 0. For example, an empty non-consumable item goes, but an empty bait
					// stays.
					if(last.Config.IsUpgradable() || (!last.IsRepairable && (!last.Config.IsConsumable() && last.Charge == 0))) {
						Remove(last);
					}
				}
			}
			
			// Equipping a customization clears its new flag.
			if(gear.Config.IsCustomization()) {
				RemoveNewCustomization(gear.Config);
			}
			
			// The slot contents have changed, so the cached list must be rebuilt on the next
			// GetEquipped.
			_equippedListCache = null;
			
			GameEvents.OnGearEquippedChanged(gear);

			return true;
		} else {
			return false;
		}
	}
	
	public void Repair(Gear gear) {
	}
	
	public void Refill(Gear gear, int amount) {
		// Only consumables can be refilled, and only when the result stays within MaxQuantity. For
		// example, charge 8 plus 5 with a maximum of 10 is refused. The charge is not changed
		// here; the refill event fires only after the expense succeeds.
		if(gear.Config.IsConsumable() && gear.Charge + amount <= gear.Config.MaxQuantity) {
			Price price = gear.GetRefillPrice(amount);
			
			Action onSuccess = delegate() {
				GameEvents.OnGearRefill(gear, amount);
			};
			
			PurchaseHelper.TryExpense(price, onSuccess, delegate {
				Debug.LogWarning("Could not refill");
			}, new EventContextExpenseGearRefill(gear, amount, price));
		} else {
			Debug.LogWarning("Could not refill");
		}
	}
	
	public void Sell(Gear gear) {
		if(_gearInventory.ContainsKey(gear.UID)) {
			// Remove runs before the sold event, so listeners see the gear already gone and a
			// replacement possibly equipped.
			Remove(gear);
			GameEvents.OnGearSold(gear);
		} else {
			Debug.LogWarning("Could not sell gear because it is not found in inventory.");
		}
	}
	
	private IEnumerable<Gear> GetInventory() {
		return _gearInventory.Values;
	}

	public List<Gear> GetInventoryByType(GearType type) {
		List<Gear> gearList = new List<Gear>();

		foreach(Gear gear in GetInventory()) {
			if(gear.Type == type) {
				gearList.Add(gear);
			}
		}
		
		return gearList;
	}

	public List<Gear> GetInventoryById(string gearId) {
		List<Gear> gearList = new List<Gear>();

		foreach(Gear gear in GetInventory()) {
			if(gear.GearId == gearId) {
				gearList.Add(gear);
			}
		}
		
		return gearList;
	}
	
	
	/// <summary>
	/// Returns the same cached list instance to every caller until the next TryEquip.
	/// </summary>
	public List<Gear> GetEquipped() {
		if(_equippedListCache == null) {
			_equippedListCache = new List<Gear>(_equipped.Values);
		}
		
		return _equippedListCache;
	}
	
	public Gear GetEquippedByType(GearType gearType) {
		if(_equipped.ContainsKey(gearType)) {
			return _equipped[gearType];
		} else {
			return null;
		}
	}
	
	public bool IsEquipped(string gearId) {
		GearConfig gearConfig = Databases.GearDB.GetGearConfig(gearId);
		GearType type = gearConfig.Type;
		return _equipped[type].GearId == gearId;			
	}
	
	/// <summary>
	/// Counts owned gear whose config id matches. A gear id that is not owned gives 0.
	/// </summary>
	public int GetUniqueGearCount(string gearId) {
		int count = 0;
		
		foreach(Gear gear in _gearInventory.Values) {
			if(gear.Config.Id == gearId) {
				count++;
			}
		}
		
		return count;
	}

	public void Refund() {
		List<Gear> gearList = GetEquipped();
		foreach(Gear gear in gearList) {
			gear.Refund();
		}
	}

	/// <summary>
	/// All or nothing. Gear is consumed only if every equipped gear is usable. Otherwise nothing is
	/// consumed, and onFailure is called once for each unusable gear's type.
	/// </summary>
	public bool TryCast(Action onSuccess, Action<GearType> onFailure) {
		List<Gear> gearList = GetEquipped();

		if(CanUseEquippedGear()) {
			foreach(Gear gear in gearList) {
				gear.Consume();
			}

			if(onSuccess != null) {
				onSuccess();
			}
			return true;
		} else {
			if(onFailure != null) {
				foreach(Gear gear in gearList) {
					if(!CanUseGear(gear)) {
						onFailure(gear.Type);
					}
				}
			}
		}
		return false;
	}

	private bool CanUseEquippedGear() {
		List<Gear> gearList = GetEquipped();
		foreach(Gear gear in gearList) {
			if(!CanUseGear(gear)) {
				return false;
			}
		}		

		return true;
	}

	/// <summary>
	/// Gear is usable when its charge is positive and it either has no world or its world matches
	/// the world of the location reported by GearPowerContext.
	/// </summary>
	public bool CanUseGear(Gear gear) {
		if(gear == null) return false;

		string locationWorldId = GearPowerContext.GetAttributeContext(gear, gear.Type.GetMainFisherAttribute()).Location.WorldId;		
		return gear.Charge > 0 && (string.IsNullOrEmpty(gear.Config.WorldId) || gear.Config.WorldId == locationWorldId);
	}

    public bool CanAffordGearUpgrade() {
		foreach(GearType gearType in _equipped.Keys) {
			if(CanAffordGearUpgrade(gearType)) {
				return true;
			}
		}
		
		return false;
    }

    public bool CanAffordGearUpgrade(GearType gearType) {
		// Boat and types that are not upgradable never count as affordable.
		if(!gearType.IsUpgradable() || gearType == GearType.boat) {
			return false;
		}

		Gear gear;
		if(_equipped.TryGetValue(gearType, out gear) && gear != null) {
			// At the last upgrade step, the price of the next config in the database is checked,
			// and there is no upgrade if none exists. Otherwise the current config's upgrade price
			// is checked.
			if(gear.IsFullyUpgraded()) {
				GearConfig nextConfig = Databases.GearDB.GetNextGearConfig(gear.Config);
                return nextConfig.IsValid() && PurchaseHelper.CanAfford(nextConfig.Price);
            } else {
                return PurchaseHelper.CanAfford(gear.Config.UpgradePrice);
            }
        }
        
        return false;
    }
    
    public void UpdateLastViewedUpgrades() {
		_lastUpgradables = new List<GearType>();
		
		// All enum values are checked, but CanAffordGearUpgrade returns false for types with
		// nothing equipped.
		foreach(GearType type in Enum.GetValues(typeof(GearType))) {
			if(type.IsUpgradable() && Player.Current.Gear.CanAffordGearUpgrade(type)) {
				_lastUpgradables.Add(type);
			}
		}
	}

	public List<GearType> GetNewUpgradableGearTypes() {
		var newUpgradables = new List<GearType>();
		
		foreach(GearType type in _equipped.Keys) {
			// A type counts as new when it is affordable now and was absent from the last
			// snapshot.
			if(type.IsUpgradable() && Player.Current.Gear.CanAffordGearUpgrade(type) && !_lastUpgradables.Contains(type)) {
				newUpgradables.Add(type);
			}
		}
		
		return newUpgradables;
	}

	public bool HasNewUpgradesAvailable() {
		return GetNewUpgradableGearTypes().Count > 0;
	}

	public bool CanAffordCustomization() {
		List<ProductConfig> customizations = Databases.ProductDB.GetCustomizableProducts();
		
		foreach(ProductConfig product in customizations) {
			if(PurchaseHelper.CanAfford(product.Price)) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns the live list, so callers see later changes and can modify it.
	/// </summary>
	public List<GearConfig> GetNewCustomizables() {
		return _newCustomizations;
	}

	public bool HasNewCustomizationsAvailable() {
		if(_newCustomizations == null) {
			return false;
		}
		
		return _newCustomizations.Count > 0;
	}
	
	public void ClearNewCustomizations() {
		_newCustomizations.Clear();
	}
	
	public void ClearNewCustomizations(GearType type) {
		// An invalid type leaves the list unchanged.
		if(type != GearType.invalid) {
			_newCustomizations.RemoveAll(delegate(GearConfig c) {
				return c.Type == type;
			});
		}
	}
	
	public void RemoveNewCustomization(GearConfig gearConfig) {
		_newCustomizations.Remove(gearConfig);
	}
}
