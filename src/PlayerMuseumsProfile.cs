/*
 * Keeps one MuseumProfile per world id and converts them to and from a Hashtable. A museum is
 * created, only for worlds with a fishbook, at Init for unlocked worlds, on world unlock, on a
 * fishbook update or by GetMuseum. Init registers museum timers and Clean unregisters them. The
 * remaining methods total progress and loot over all museums, collect them together, and schedule
 * one notification for when the last museum is ready.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;

public class PlayerMuseumsProfile : Profile {
    private Dictionary<string, MuseumProfile> _museums;

    public PlayerMuseumsProfile(Hashtable data) : base(data) {
		_museums = new Dictionary<string, MuseumProfile>();

        if (data != null) {
            ArrayList l = JsonUtil.ExtractArrayList(data, "Museums");
            if (l != null) {
                foreach (object o in l) {
                    Hashtable item = o as Hashtable;
                    if (item != null) {
						MuseumProfile museumProfile = MuseumProfile.FromJsonData(item);
						// Entries with no world or the invalid world are dropped. A later entry
						// for the same world overwrites an earlier one.
						if(museumProfile != null 
							&& !string.IsNullOrEmpty(museumProfile.WorldId)
							&& museumProfile.WorldId != WorldConfig.Invalid.Id) {
							_museums[museumProfile.WorldId] = museumProfile;
						}
                    }
                }
            }
        }
    }

	public override void Init() {
		IEnumerable<WorldConfig> worlds = Databases.WorldDB.GetWorldConfigs();
		foreach(WorldConfig world in worlds) {
			if(Player.Current.Progress.IsWorldUnlocked(world)) {
				MaybeCreateMuseum(world);
			}
		}
		
		// Timers are registered here for the museums present at this point, both loaded and just
		// created.
		foreach(MuseumProfile museum in _museums.Values) {
			museum.RegisterTimer();
		}
		
		base.Init();
	}
	
	public override void Clean() {
		foreach(MuseumProfile museum in _museums.Values) {
			museum.UnregisterTimer();
		}
		 base.Clean();
	}

    protected override void RegisterEvents() {
		SystemEvents.ScheduleNotificationsEvent += OnScheduleNotifications;
		
		GameEvents.WorldUnlockedEvent += OnWorldUnlocked;
		GameEvents.FishBookFishUpdatedEvent += OnFishBookFishUpdated;
    }

    protected override void UnregisterEvents() {
		SystemEvents.ScheduleNotificationsEvent -= OnScheduleNotifications;
		
		GameEvents.WorldUnlockedEvent -= OnWorldUnlocked;
		GameEvents.FishBookFishUpdatedEvent -= OnFishBookFishUpdated;
    }
    
    private void OnScheduleNotifications() {
		
		// Use maximum time among museums 
		float maxTime = 0;
		foreach(MuseumProfile museum in _museums.Values) {
			maxTime = Mathf.Max(maxTime, museum.GetRemainingTime());
		}
		
		if(maxTime > 0) {
			GameNotification museumNotification;
			museumNotification = new GameNotification();
			museumNotification.Date = DateTime.Now.AddSeconds(maxTime);
			museumNotification.Title = new LocalizedText("txt_museumNotificationTitle");
			museumNotification.Message = new LocalizedText("txt_museumNotificationAllDescr");
			museumNotification.Target = LocationNotificationTarget.museums;
			
			AutoSingleton<NotificationManager>.Instance.ScheduleLocalNotification(museumNotification);
		}
    }

    public override Hashtable ToJsonData() {
        Hashtable data = new Hashtable();
		data["Type"] = typeof(PlayerMuseumsProfile).ToString();
		
        ArrayList l = new ArrayList();
        foreach (MuseumProfile museum in _museums.Values) {
            l.Add(museum.ToJsonData());
        }
        
        data["Museums"] = l;
        return data;
    }
    
    private void MaybeCreateMuseum(WorldConfig world) {
		if(world.HasFishbook && !_museums.ContainsKey(world.Id)) {
			_museums[world.Id] = new MuseumProfile(world);
		}
	}
    
    private void OnWorldUnlocked(WorldConfig world) {
		MaybeCreateMuseum(world);
    }
    
    private void OnFishBookFishUpdated(FishProfile newProfile, FishProfile oldProfile) {
		string worldId = newProfile.Config.WorldId;
		
		// Earn museum if world is museum type
		MaybeCreateMuseum(Databases.WorldDB.GetWorldConfig(worldId));
		
		if(_museums.ContainsKey(worldId)) {
			_museums[worldId].RefreshState();
		}
    }

    public int GetMuseumCount() {
		return _museums.Count;
    }
	
	/// <summary>
	/// A plain mean over museums, and 0 with none. For example, 0.5 and 1.0 give 0.75.
	/// </summary>
	public float GetCurrentProgress() {
		float progress = 0;
		int count = 0;
		
		foreach(MuseumProfile museum in GetMuseums()) {
			progress += museum.GetProgress();
			count++;
		}
		
		return count > 0 ? progress / count : 0;
	}
	
	/// <summary>
	/// The loot id comes from the first museum, and the others add only their amounts. A copy is
	/// made so that no museum's own Inventory is changed. With no museums the result is 0 coins.
	/// </summary>
	public Inventory GetCurrentLoot() {
		Inventory loot = null;
		
		foreach(MuseumProfile museum in GetMuseums()) {
			if(loot == null) {
				Inventory museumLoot = museum.GetCurrentLoot();
				loot = new Inventory(museumLoot.LootId, museumLoot.Amount);
			} else {
				loot.Amount += museum.GetCurrentLoot().Amount;
			}
		}
		
		return loot == null ? new Inventory(LootDatabase.LOOT_COIN_ID, 0) : loot;
	}
	
	public Inventory GetCurrentMaxLoot() {
		Inventory loot = null;
		
		foreach(MuseumProfile museum in GetMuseums()) {
			if(loot == null) {
				Inventory museumLoot = museum.GetMaxLoot();
				loot = new Inventory(museumLoot.LootId, museumLoot.Amount);
			} else {
				loot.Amount += museum.GetMaxLoot().Amount;
			}
		}
		
		return loot == null ? new Inventory(LootDatabase.LOOT_COIN_ID, 0) : loot;
	}
	
	public int GetFullMuseumCount() {
		int count = 0;
		
		foreach(MuseumProfile museum in GetMuseums()) {
			if(museum.IsFull()) {
				count++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Every museum is collected, and the results are reported together in one event.
	/// </summary>
	public void CollectAll() {
		Dictionary<MuseumProfile, Inventory> loot = new Dictionary<MuseumProfile, Inventory>();

		foreach(MuseumProfile museum in GetMuseums()) {
			loot[museum] = museum.Collect();
		}

		GameEvents.OnMuseumCollected(loot);
	}
	
	public IEnumerable<MuseumProfile> GetMuseums() {
		return _museums.Values;
	}

	/// <summary>
	/// The world must have a fishbook or an existing museum, otherwise the dictionary lookup
	/// throws.
	/// </summary>
	public MuseumProfile GetMuseum(WorldConfig world) {
		MaybeCreateMuseum(world);
		
		return _museums[world.Id];
	}
	
	public void SetFactorValue(int factor) {
		// Factors of 1 or lower are ignored and raise no event.
		if(factor > 1) {
			foreach(MuseumProfile museum in _museums.Values) {
				museum.SetFactorValue(factor);
			}
	
			GameEvents.OnMuseumValueFactorChanged();
		}
	}
}
