/*
 * Each test writes a player save into PlayerPrefs as JSON and boots it, then drives menus, catches
 * and timers and checks the texts, components and profiles that result. Progress builds unlocked
 * locations and claimed missions from the game's own mission factory, so the ids match what the
 * game makes. Play loads a location the way the game does, and Catch reports a catch there through
 * the message system. Open gathers components under every active root, which is how the tests find
 * popups after a boot or a claim.
 */
using System;
using System.Collections;
using System.Linq;
using LocalNotifications;
using UnityEngine;
using Xunit;

// Worlds, locations, going fishing, location state, missions and bounties.
public class WorldTests : GameTest
{
    static LocationConfig Location(string id) { return Databases.LocationDB.GetLocationConfig(id); }

    // A save holding these parts, read by the next Boot.
    static void Save(Hashtable player) { PlayerPrefs.SetString("Player", player.toJson()); }

    /// <summary>
    /// Every location mission of each id in claimedLocations is saved as claimed; ids in unlocked
    /// alone start with none claimed.
    /// </summary>
    static Hashtable Progress(string[] unlocked, params string[] claimedLocations)
    {
        ArrayList missions = new ArrayList();
        foreach (string id in claimedLocations)
        {
            foreach (Mission m in MissionFactory.CreateLocationMissions(Location(id)))
            {
                Hashtable data = m.ToJsonData();
                data["IsClaimed"] = true;
                missions.Add(data);
            }
        }
        return new Hashtable { { "Locations", new ArrayList(unlocked) }, { "Missions", missions } };
    }

    /// <summary>
    /// A fish book entry at factor 0.5.
    /// </summary>
    static Hashtable Fish(string id) { return new Hashtable { { "FishId", id }, { "Factor", 0.5 } }; }

    // A catch at the location being played, as the game reports it.
    static void Catch(string fishId)
    {
        Message.Send(new MessageCatchedEntity(null, FishFactory.CreateFish(new FishProfile(Databases.FishDB.GetFishConfig(fishId), 0.5f, 1f, null))));
    }

    static void Play(string locationId) { LoadingManager.Instance.Load(new LoadConfigGame(new GameConfig(Location(locationId)), false)); }

    static ContentWorlds Worlds() { return MenuManager.Instance.Top.GetComponentInChildren<ContentWorlds>(); }

    /// <summary>
    /// Destroyed roots compare equal to null and are skipped, along with inactive ones.
    /// </summary>
    static T[] Open<T>() where T : Component
    {
        return EngineLoop.Roots.Where(g => g != null && g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<T>()).ToArray();
    }

    [Fact]
    public void WorldsArePagedAndOpenOnTheLatestLocationsWorld()
    {
        // Three unlocked locations span two worlds, and the view opens on world1, which holds the
        // latest unlocked location. Nothing new was unlocked, so no popup shows.
        Save(new Hashtable { { "Progress", Progress(new[] { "locationPond", "locationRiver", "locationBay" }) } });
        Boot();

        ContentWorlds worlds = Worlds();
        Assert.Equal(new[] { "Green Lakes", "Coral Coast" }, Texts(worlds));
        Assert.Equal("world1", worlds.SelectedWorldId);
        Assert.Empty(Open<Popup>());
    }

    [Fact]
    public void ClaimedLocationsUnlockTheNextOnesInOrderAndMoveToTheirWorld()
    {
        // Only the pond is unlocked, but the pond's and the river's missions are claimed, so the
        // boot unlocks the river and the bay. Each unlock gets its own popup, shown one after the
        // other.
        Save(new Hashtable { { "Progress", Progress(new[] { "locationPond" }, "locationPond", "locationRiver") } });
        Boot();

        Assert.Equal(new[] { "locationPond", "locationRiver", "locationBay" }, Player.Current.Progress.GetUnlockedLocations().Select(l => l.Id));
        Assert.Equal("world1", Worlds().SelectedWorldId);
        Popup shown = Open<Popup>().Single();
        Assert.Equal(new[] { "Rushing River is now open!", "New location" }, Texts(shown));
        shown.Close();
        Assert.Equal("Sunny Bay is now open!", Texts(Open<Popup>().Single())[0]);
        // With the bay's missions unclaimed, trying again leaves the bay as the latest.
        Player.Current.Progress.TryUnlockNextLocation();
        Assert.Equal("locationBay", Player.Current.Progress.GetLatestLocationId());
    }

    [Fact]
    public void PagingSelectsItsWorldAndAnUnknownWorldOrSavedLocationChangesNothing()
    {
        // An unknown saved location is ignored, so the view opens on world0 with no popup.
        Save(new Hashtable { { "Progress", new Hashtable { { "Locations", new ArrayList { "locationNowhere" } } } } });
        string selected = null;
        GameEvents.WorldSelectedEvent += w => selected = w.Id;
        Boot();

        ContentWorlds worlds = Worlds();
        Assert.Equal("world0", worlds.SelectedWorldId);
        Assert.Empty(Open<Popup>());

        // Paging selects that page's world and raises WorldSelectedEvent.
        worlds.GetComponentInChildren<WidgetPager>().SetCurrentPage(1, true);
        Assert.Equal("world1", worlds.SelectedWorldId);
        Assert.Equal("world1", selected);
        // An unknown world id leaves the selection on world1.
        worlds.SetWorld("worldNowhere", true);
        Assert.Equal("world1", worlds.SelectedWorldId);
    }

    [Fact]
    public void AWorldWithoutAMenuGetsNoPageAndPagesStillSelectTheirWorld()
    {
        Boot();
        // worldCave has an empty Menu column, so it gets no page. Page 1 still maps to world1, so
        // pages follow only the worlds that have menus.
        Databases.WorldDB.ParseConfig("Id\tMenu\nworld0\tMenuWorld0\nworldCave\t\nworld1\tMenuWorld1\n");
        ContentWorlds worlds = ContentWorlds.Create();
        EngineLoop.Run(1);

        Assert.Equal(new[] { "Green Lakes", "Coral Coast" }, Texts(worlds));
        worlds.GetComponentInChildren<WidgetPager>().SetCurrentPage(1, true);
        Assert.Equal("world1", worlds.SelectedWorldId);
    }

    static T[] Listed<T>(ContentLocation content) where T : Component
    {
        // Only the items in the scroll content are listed, not the tab buttons.
        return content.GetComponentInChildren<UnityEngine.UI.ScrollRect>().content.GetComponentsInChildren<T>();
    }

    [Fact]
    public void LocationShowsItsTabsFishAndMissions()
    {
        Boot();
        // After one pike catch, one counter shows 1/3 and another still shows 0/1.
        Play("locationPond");
        Catch("fishPike");
        ContentLocation content = ContentLocation.Create(Location("locationPond"));

        string[] texts = Texts(content);
        Assert.Contains("<sprite=60> Missions", texts);
        Assert.Contains("1/3", texts);
        Assert.Contains("0/1", texts);
        // Opens on missions, the completed one first.
        WidgetMission[] missions = Listed<WidgetMission>(content);
        // The completed pike mission comes first of the five.
        Assert.Equal(5, missions.Length);
        Assert.Equal("Catch a Pike", Texts(missions[0])[0]);

        content.OnTabSelected(ContentLocation._regularTabId);
        EngineLoop.Run(1);
        Assert.Empty(Listed<WidgetMission>(content));
        WidgetFishListEntry[] fish = Listed<WidgetFishListEntry>(content);
        // The regular tab lists the three pond fish; only the caught pike shows a value, and the
        // others show "-".
        Assert.Equal(new[] { "fishPerch", "fishPike", "fishBass" }, fish.Select(f => f.FishConfig.Id));
        Assert.Equal(new[] { "-", "-" }, new[] { fish[0], fish[2] }.Select(f => Texts(f).Last()));
        Assert.NotEqual("-", Texts(fish[1]).Last());
    }

    [Fact]
    public void LocationOpensOnTheFirstTabNotComplete()
    {
        ArrayList book = new ArrayList { Fish("fishPerch"), Fish("fishPike"), Fish("fishBass"), Fish("fishGoldenKoi"), Fish("fishTrout") };
        string[] all = { "locationPond", "locationRiver", "locationBay", "locationReef" };
        Save(new Hashtable { { "Progress", Progress(all, "locationPond", "locationRiver", "locationBay") }, { "FishBook", new Hashtable { { "Book", book } } } });
        Boot();

        // Ids and expected tabs pair in order: reef and pond open on missions, bay on regular fish
        // and river on special fish.
        Assert.Equal(new[] { "_missionsTab", "_regularTab", "_specialTab", "_missionsTab" },
            new[] { "locationReef", "locationBay", "locationRiver", "locationPond" }.Select(id => OpenTab(ContentLocation.Create(Location(id)))));
    }

    static string OpenTab(ContentLocation content)
    {
        // The selected tab is the only tab button made non-interactable; Single throws unless
        // exactly one is.
        return content.GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name.EndsWith("Tab") && !b.interactable).name;
    }

    [Fact]
    public void AnInvalidLocationOrUnknownTabListsNothing()
    {
        Boot();
        // An invalid location builds no texts at all.
        ContentLocation invalid = ContentLocation.Create(Location("locationNowhere"));
        Assert.Empty(Texts(invalid));

        ContentLocation pond = ContentLocation.Create(Location("locationPond"));
        // An unknown tab empties both the mission list and the fish list.
        pond.OnTabSelected("tabNowhere");
        EngineLoop.Run(1);
        Assert.Empty(Listed<WidgetMission>(pond));
        Assert.Empty(Listed<WidgetFishListEntry>(pond));
    }

    [Fact]
    public void CheatFishListSpawnsAndCatchesEveryFishAtTheChosenRating()
    {
        Boot();
        Play("locationPond");
        CheatsManager.Instance.Fish.ShowMenu();
        EngineLoop.Run(1);

        WidgetCheatFishListEntry[] entries = MenuManager.Instance.Top.GetComponentsInChildren<WidgetCheatFishListEntry>();
        // The cheat menu lists the fish of the location being played.
        Assert.Equal(new[] { "fishPerch", "fishPike", "fishBass" }, entries.Select(e => e.FishConfig.Id));
        entries[1].Spawn();
        // Spawning adds only that fish to the live population.
        Assert.Equal("fishPike", GameManager.Instance.Location.FishPopulation.Single().Config.Id);
        for (int i = 0; i < 6; i++) entries[2].CycleRating();
        entries[2].Catch();
        // Six steps through five ratings wrap round to the second.
        Assert.Equal(Rating.C, Player.Current.FishBook.GetFishProfile("fishBass").GetRating());
    }

    [Fact]
    public void GoFishSelectsTheLocationAndPlaysIt()
    {
        Boot();
        // It starts at Invalid so the later check proves that the event fired.
        LocationConfig selected = LocationConfig.Invalid;
        GameEvents.LocationSelectedEvent += l => selected = l;
        Popup popup = PopupFishList.Create(Location("locationRiver"));
        PopupManager.Instance.Push(popup);
        EngineLoop.Run(1);
        Assert.Equal("Rushing River", Texts(popup)[0]);
        Assert.NotNull(popup.GetComponentInChildren<ContentLocation>());

        // Going fishing raises the selection event, loads that location and leaves no menu on top.
        popup.GetComponentInChildren<PopupFishList>().GoFish();
        EngineLoop.Run(1);
        Assert.Equal("locationRiver", selected.Id);
        Assert.Equal("locationRiver", GameManager.Instance.Location.Config.Id);
        Assert.Null(MenuManager.Instance.Top);
    }

    [Fact]
    public void LeavingALocationKeepsItsStateForTheNextVisit()
    {
        Boot();
        Play("locationRiver");
        GameplayLocation played = GameManager.Instance.Location;
        // Snow, a spawned trout and the current local time are set before returning to the world
        // menu.
        played.GetWeatherManager().TransitionToEffect(WeatherEffect.Snow);
        played.GetSpawnController().SpawnFromProfile(new FishProfile(Databases.FishDB.GetFishConfig("fishTrout"), 0.5f, 1f, null));
        DateTime time = played.LocalTime;
        LoadingManager.Instance.Load(new LoadConfigMenu(LoadConfigMenu.NextMenuPage.world));

        // Saving and reloading the player checks that the state survives in the save, not just in
        // memory.
        Player.Current.Save();
        Player.LoadCurrent();
        PlayerLocationsProfile locations = Player.Current.Locations;
        Assert.Equal(WeatherState.Snow, locations.GetWeather("locationRiver"));
        Assert.Equal(time, locations.GetLocalTime("locationRiver"));
        // Replaying restores the snow and exactly the saved trout.
        Play("locationRiver");
        Assert.Equal(WeatherState.Snow, GameManager.Instance.Location.Weather);
        Assert.Equal("fishTrout", GameManager.Instance.Location.FishPopulation.Single().Config.Id);
    }

    [Fact]
    public void AnUnvisitedOrBadlySavedLocationGetsDefaults()
    {
        // The river holds an unknown weather and an unknown fish, and the bay is saved as a plain
        // string rather than a table.
        Hashtable bad = new Hashtable { { "Weather", "Hail" }, { "Fish", new ArrayList { Fish("fishNowhere"), Fish("fishTrout") } } };
        Save(new Hashtable { { "Locations", new Hashtable { { "locationRiver", bad }, { "locationBay", "sunny" } } } });
        Boot();

        PlayerLocationsProfile locations = Player.Current.Locations;
        // Unknown weather falls back to the default and the unknown fish is dropped; the bay entry
        // is dropped, leaving only the river in the weather states.
        Assert.Equal(WeatherState.Default, locations.GetWeather("locationRiver"));
        Assert.Equal("fishTrout", locations.GetFishPopulation("locationRiver").Single().Config.Id);
        Assert.Equal(new[] { "locationRiver" }, locations.GetAllWeatherStates().Keys);
        // An unvisited location gets the default weather and DateTime.MinValue as its time.
        Assert.Equal(WeatherState.Default, locations.GetWeather("locationPond"));
        Assert.Equal(DateTime.MinValue, locations.GetLocalTime("locationPond"));
        // Adding to the list returned for an unvisited location leaves later reads empty.
        locations.GetFishPopulation("locationPond").Add(null);
        Assert.Empty(locations.GetFishPopulation("locationPond"));
    }

    [Fact]
    public void ACaughtBountyIsShownClaimedAndRemoved()
    {
        Boot();
        PlayerBountiesProfile bounties = Player.Current.Bounties;
        // A fresh boot offers three new bounties.
        Assert.Equal(3, bounties.GetNewMissionCount());
        Play("locationPond");
        Catch("fishPike");
        // The pike completes one bounty: one becomes claimable and the new count drops to two.
        Mission pike = bounties.GetCurrentBounties().Single(m => m.IsCompleted);
        Assert.Equal(1, bounties.GetClaimableMissionCount());
        Assert.Equal(2, bounties.GetNewMissionCount());

        // The location's own pike mission shows first, then the bounty.
        Open<PopupLocationMission>().Single().ExecuteDefaultAction();
        EngineLoop.Run(1);
        // The coins are recorded after the mission popup is handled and before the bounty is
        // claimed.
        int coins = Player.Current.Loot.Get(LootDatabase.LOOT_COIN_ID).Amount;
        Popup popup = Open<Popup>().Single();
        Assert.Equal(new[] { "Bounty", "Catch a Pike", "<sprite=6>210" }, Texts(popup));
        // Dismiss alone does not close the bounty popup.
        popup.Dismiss();
        Assert.True(popup != null);
        popup.GetComponentInChildren<PopupLocationMission>().ExecuteDefaultAction();
        EngineLoop.Run(1);
        // Unity's equality treats the destroyed popup as null, so this shows that claiming closed
        // it. The claim pays 210 and leaves two bounties.
        Assert.True(popup == null);
        Assert.Equal(coins + 210, Player.Current.Loot.Get(LootDatabase.LOOT_COIN_ID).Amount);
        Assert.False(bounties.IsBounty(pike));
        Assert.Equal(2, bounties.GetCurrentBountiesCount());
    }

    [Fact]
    public void AMissionPopupClosesOnlyForItsOwnMissionAndLeavesTheBountiesAlone()
    {
        Boot();
        Play("locationPond");
        Catch("fishPerch");
        Catch("fishPike");
        // The completed pond missions, in order: done[0] is the perch mission that the popup
        // shows.
        Mission[] done = Player.Current.Progress.GetMissions(Location("locationPond")).Where(m => m.IsCompleted).ToArray();
        // Shown for the first mission completed in play.
        Popup popup = Open<Popup>().Single();
        Assert.Equal(new[] { "Mission", "Catch a Perch" }, Texts(popup).Take(2));

        // Claiming the other mission keeps the popup open and leaves all three bounties.
        done[1].Claim();
        EngineLoop.Run(1);
        Assert.True(popup != null);
        Assert.Equal(3, Player.Current.Bounties.GetCurrentBountiesCount());
        // Claiming the popup's own mission closes it.
        done[0].Claim();
        EngineLoop.Run(1);
        Assert.True(popup == null);
    }

    [Fact]
    public void BountiesStayAtThreeAndTopUpWhenTheirTimerRunsOut()
    {
        // Two locations give four fish to hunt.
        Save(new Hashtable { { "Progress", new Hashtable { { "Locations", new ArrayList { "locationPond", "locationRiver" } } } } });
        Boot();
        PlayerBountiesProfile bounties = Player.Current.Bounties;
        // Two locations' four fish fill three bounty slots.
        Assert.Equal(3, bounties.GetCurrentBountiesCount());
        Assert.True(bounties.IsFull());

        Timer timer = bounties.GetTimer();
        // A zero duration ends the timer; after one frame there are still three bounties under a
        // new timer.
        timer.UpdateDuration(0);
        EngineLoop.Run(1);
        Assert.Equal(3, bounties.GetCurrentBountiesCount());
        Assert.NotSame(timer, bounties.GetTimer());

        MissionCatchFishSpecific first = (MissionCatchFishSpecific)bounties.GetCurrentBounties().First();
        Play("locationPond");
        Catch(first.Fish.Id);
        // Claiming leaves two, and the next timer run-out tops them back up to three distinct
        // fish.
        first.Claim();
        Assert.Equal(2, bounties.GetCurrentBountiesCount());
        bounties.GetTimer().UpdateDuration(0);
        EngineLoop.Run(1);
        Assert.Equal(3, bounties.GetCurrentBounties().Select(m => ((MissionCatchFishSpecific)m).Fish.Id).Distinct().Count());
        // With the slots full, no New bounties notification is scheduled.
        EngineLoop.Pause(true);
        Assert.DoesNotContain(LocalNotificationCenter.Scheduled, n => n.Title == "New bounties");
    }

    [Fact]
    public void SavedBountiesKeepTheirTimerAndScheduleTheirNotification()
    {
        // kept is a real bass bounty; lost points at an unknown fish.
        Hashtable kept = MissionFactory.CreateBounty(Databases.FishDB.GetFishConfig("fishBass"), Location("locationPond")).ToJsonData();
        Hashtable lost = new Hashtable { { "Id", "locationPond.bounty.fishNowhere" }, { "LocationId", "locationPond" }, { "Type", "catchFishSpecific" }, { "FishId", "fishNowhere" } };
        // The timer started an hour ago and lasts four hours (4 * 3600 seconds).
        Hashtable timer = new Hashtable { { "StartTime", DateTime.UtcNow.AddHours(-1).ToFileTimeUtc() }, { "Duration", 4 * 3600 } };
        Save(new Hashtable { { "Bounties", new Hashtable { { "Bounties", new ArrayList { kept, lost } }, { "Timer", timer }, { "Notify", true } } } });
        Boot();

        // Only the bass bounty survives the load.
        Assert.Equal("fishBass", ((MissionCatchFishSpecific)Player.Current.Bounties.GetCurrentBounties().Single()).Fish.Id);
        EngineLoop.Pause(true);
        ScheduledNotification notification = LocalNotificationCenter.Scheduled.Single(n => n.Title == "New bounties");
        // The notification falls due when the timer ends, about three hours from now: four hours
        // minus the one already passed.
        Assert.InRange((notification.Date - DateTime.Now).TotalHours, 2.9, 3.0);
    }

    [Fact]
    public void QuestsOpenOnClaimableAchievementsElseOnBountiesAndSwitchTabs()
    {
        Boot();
        ContentQuests quests = ContentQuests.Create();
        // With nothing claimable, quests opens on bounties and lists three.
        Assert.Equal(3, quests.GetComponentInChildren<ContentBounties>().GetComponentsInChildren<WidgetMission>().Length);
        Assert.Null(quests.GetComponentInChildren<ContentAchievements>());
        quests.SelectTab(ContentQuests._achievementTabId);
        Assert.Null(quests.GetComponentInChildren<ContentBounties>());
        Assert.NotNull(quests.GetComponentInChildren<ContentAchievements>());
        // An unknown tab leaves neither panel shown.
        quests.SelectTab("tabNowhere");
        Assert.Null(quests.GetComponentInChildren<ContentAchievements>());

        Play("locationPond");
        // Ten perch catches make an achievement claimable, so a new quests menu opens on
        // achievements.
        for (int i = 0; i < 10; i++) Catch("fishPerch");
        quests = ContentQuests.Create();
        Assert.NotNull(quests.GetComponentInChildren<ContentAchievements>());
        Assert.Null(quests.GetComponentInChildren<ContentBounties>());
    }
}
