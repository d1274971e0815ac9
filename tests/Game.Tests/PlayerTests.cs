/*
 * Tests for loading the config tables and for the saved player and its profiles: loot, stats,
 * gear, shop, friends and more. They also cover the inventory and convert-loot widgets and the
 * player screen. The short helpers at the end wrap common setup (opening a location through its
 * fish list, going back to the map, spawning and catching a fish) and let the tests compare saved
 * JSON and captured warnings. Most tests start from `Boot()`. The save test drives a full quit and
 * restart through `PlayerPrefs` and `EngineLoop.Reset`, and the unknown-stat test seeds
 * `PlayerPrefs` before booting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using ValnevexSdk;
using Xunit;
using static StatsType;
using static Databases;

// Config tables, saved player, loot, stats, player screen.
public class PlayerTests : GameTest
{
    /// <summary>
    /// Short aliases for the loot ids used throughout the tests below.
    /// </summary>
    const string Coin = LootDatabase.LOOT_COIN_ID, Cash = LootDatabase.LOOT_CASH_ID, Xp = LootDatabase.LOOT_XP_ID;
    const string Zap = LootDatabase.LOOT_POWERUP_ZAP_ID, Doubler = LootDatabase.LOOT_COIN_DOUBLER_ID, W0 = "world0", Pond = "locationPond";

    [Fact]
    public void EveryShippedTableParsesAndAnswersLookups()
    {
        // Loading every shipped table must log no warning at all. The other lookups check that the
        // loaded tables link to one another.
        Assert.Equal("", Warnings(Load));
        Assert.Equal("gearRod2", GearDB.GetNextGearConfig(GearDB.GetGearConfig("gearRod1")).Id);
        Assert.Equal("fishbookWorld0Regular", FishBookDB.GetFishBookConfigForFish(Fish("fishPike")).Id);
        Assert.Equal((5, 12), (InviteLadderDB.GetMaxInviteCount(), CreditsDB.GetConfigs().Count()));
        Assert.True(RewardDB.GetRewardConfig(GearDB.GetGearConfig("gearHatCap").GetRewardId()).IsValid());
    }

    [Fact]
    public void TablesSkipRowsWithoutIdKeepTheLastOfARepeatedIdAndWarnOnAnUnknownId()
    {
        Load();
        var cases = new (IDatabase db, string column)[]
        {
            (new ModeDatabase(), "LocationId"), (new RewardDatabase(), "Data"), (new TournamentDatabase(), "ModeId"),
            (new TournamentBracketsDatabase(), "EntryThreshold"), (new FishDatabase(), "WorldId"), (new GearDatabase(), "WorldId"),
            (new LocationDatabase(), "WorldId"), (new WorldDatabase(), "Menu"), (new LootDatabase(), "Type"), (new ProductDatabase(), "ShopId"),
        };
        foreach (var c in cases)
        {
            // Three rows: one with no id, then id "x" twice. The row without id is skipped and the
            // second "x" overrides the first, so the column reads "2".
            c.db.ParseConfig("Enabled\tId\t" + c.column + "\n1\t\t7\n1\tx\t1\n1\tx\t2\n");
            // Its lookup by id (GetModeConfig, ...) and a field of the config found.
            var lookup = c.db.GetType().GetMethods().Single(m => m.Name.StartsWith("Get") && m.Name.EndsWith("Config") && m.GetParameters().Single().ParameterType == typeof(string));
            // Finds the table's single public `Get...Config(string)` lookup by reflection, then
            // reads the named column as a field or, failing that, as a property, and turns the
            // value into text.
            Func<string, string, string> get = (id, column) => { object config = lookup.Invoke(c.db, new object[] { id }); return Convert.ToString(config.GetType().GetField(column)?.GetValue(config) ?? config.GetType().GetProperty(column).GetValue(config)); };

            Assert.Equal(("2", "x"), (get("x", c.column), get("x", "Id")));
            // An unknown id returns a config whose id is "invalid" and logs a warning naming the
            // id. An empty id also returns "invalid"; its warning text is not checked.
            Assert.Contains("y", Warnings(() => Assert.Equal("invalid", get("y", "Id"))));
            Warnings(() => Assert.Equal("invalid", get("", "Id")));
        }
    }

    [Fact]
    public void ThePlayerWithAllProfilesIsSavedOnQuitAndLoadedIntoTheSameStateByTheNextRun()
    {
        Boot();
        var p = Me;
        // The player as saved right after boot, parsed back into a hashtable. Every top-level key
        // in it must change during the test.
        var fresh = Json(p);
        p.Loot.Add(Inv(Coin, 600), null);
        p.Loot.Add(Inv(Xp, 350), null);
        GoFish(Pond);
        Catch("fishPerch", 0.95f);
        Catch("fishPike", 0.5f);
        Catch("fishBass", 0.3f);
        Message.Send(new MessageFishBite(Spawn("fishGoldenKoi", 0.7f), null));
        BackToMenu();
        GameEvents.OnFishBookEntryRewardClaimed(FishBookDB.GetFishBookConfigForFish(Fish("fishPike")), Rating.C);
        p.Gear.Add(GearFactory.CreateGear("gearHatCap", 1, "hatCap1"), null);
        p.Gear.TryEquip("hatCap1");
        p.Bounties.NotificationsEnabled = true;
        GameEvents.OnShopVisited("customize", false);
        p.Invites.AddPlayingFriend("rid7");
        p.NewsFeed.AddNews(new FriendCatchNews(DateTime.UtcNow, "rid7", "Mia", "fishPike", 0.5f, Rating.B));
        GameEvents.OnLocationSelected(Place("locationRiver"));
        GameEvents.OnLocationSelected(Place(Pond));
        GameEvents.OnGameplayLocationLeft(null);
        p.Aquarium.GetMain().Fish.Add(Fish("fishTrout", 0.4f));
        p.Rewards.ClaimNextReward();
        p.Tournaments.GetCurrentTournaments().Values.First().Entries[0].CustomName = "Mia's cup";

        // Quitting saves the player under the "Player" key. The engine is then reset and booted
        // again, which loads that save.
        Application.Quit();
        var saved = PlayerPrefs.GetString("Player").hashtableFromJson();
        EngineLoop.Reset();
        Boot();

        var loaded = Json(Me);
        // Fifteen top-level keys. Each must differ from the fresh save, proving the steps above
        // touch every profile, and must match once loaded.
        Assert.Equal(15, fresh.Count);
        foreach (string key in fresh.Keys)
        {
            Assert.NotEqual(Canon(fresh[key]), Canon(saved[key]));
            Assert.Equal(Canon(saved[key]), Canon(loaded[key]));
        }
        Assert.Equal("hatCap1", Me.Gear.GetEquippedByType(GearType.hat).UID);
    }

    [Fact]
    public void LootKeepsOneCappedAmountPerIdIgnoresNegativeAmountsAndRaisesTheDelta()
    {
        Boot();
        var loot = Me.Loot;
        var changes = new List<string>();
        Action<Inventory, int, EventContext> follow = (inv, delta, e) => changes.Add(inv.LootId + " " + delta);
        GameEvents.InventoryChangedEvent += follow;
        // Zap is capped at 5: 3 + 4 gives 5, and its event reports the delta of 2 actually added.
        // Cash 5 − 3 gives 2. The −5 that would go below zero changes nothing and raises no event,
        // and neither does the `Set` to −1 after it.
        foreach (var (id, amount) in new[] { (Zap, 3), (Zap, 4), (Cash, 5), (Cash, -3), (Cash, -5) }) loot.Add(Inv(id, amount), null);
        loot.Set(Inv(Cash, -1), null);
        GameEvents.InventoryChangedEvent -= follow;

        Assert.Equal(new[] { "lootPowerupZap 3", "lootPowerupZap 2", "lootCash 5", "lootCash -3" }, changes);
        Assert.Equal((5, 2, 0), (loot.Get(Zap).Amount, loot.Get(Cash).Amount, loot.Get(Coin).Amount));
        // Only two entries are saved in the "_loot" list.
        Assert.Equal(2, ((ArrayList)loot.ToJsonData()["_loot"]).Count);

        // The coin doubler (one at most).
        var bass = Fish("fishBass", 0.5f);
        Assert.False(loot.HasCoinDoubler());
        // Setting 3 doublers leaves one, as the check after the sale shows. Selling the bass then
        // pays twice its selling price and keeps the doubler.
        loot.Set(Inv(Doubler, 3), null);
        Assert.True(loot.HasCoinDoubler());
        GameEvents.OnFishSold(bass);
        Assert.Equal((2 * bass.GetSellingPrice().Amount, 1), (loot.Get(Coin).Amount, loot.Get(Doubler).Amount));
        loot.Set(Inv(Doubler, 0), null);
        Assert.False(loot.HasCoinDoubler());
    }

    [Fact]
    public void AnInventoryWidgetShowsTheAmountAndFollowsItsChanges()
    {
        Boot();
        var loot = Me.Loot;
        loot.Add(Inv(Zap, 2), null);
        var widget = WidgetInventory.Create(Zap);
        EngineLoop.Run(1);
        // The label is the loot's inline sprite followed by the amount.
        Assert.Equal(Sprite(Zap) + "2", widget.Label.text);

        loot.Add(Inv(Zap, 1), null);
        loot.Add(Inv(Coin, 50), null);
        // Twenty steps let the label settle. The coin change is not shown because the widget only
        // follows its own loot id.
        EngineLoop.Run(20);
        Assert.Equal(Sprite(Zap) + "3", widget.Label.text);

        widget.gameObject.SetActive(false);
        loot.Add(Inv(Zap, 1), null);
        widget.gameObject.SetActive(true);
        // A change made while the widget was inactive is shown as soon as it is active again, with
        // no engine step between.
        Assert.Equal(Sprite(Zap) + "4", widget.Label.text);
    }

    [Fact]
    public void ConvertingLootBuysTheMissingAmountOnlyWhenThePlayerCanAffordIt()
    {
        Boot();
        var loot = Me.Loot;
        loot.Add(Inv(Coin, 100), null);
        int succeeded = 0, failed = 0;
        var popup = PopupConvertLoot.Create(Inv(Zap, 2), new Price(Coin, 60), () => succeeded++, () => failed++);
        PopupManager.Instance.Push(popup, PopupPriority.normal);
        EngineLoop.Run(2);
        // The popup shows its title, the missing 2 Zap, the price of 60 coins and the question, in
        // that order.
        Assert.Equal(new[] { "Not enough", Sprite(Zap) + "2", Sprite(Coin) + "60", "You need more Zap. Pay with Coins?" }, Texts(popup));

        // 100 coins cover the price of 60: the success callback runs, 40 coins are left and Zap
        // reaches 2.
        popup.GetComponentInChildren<PopupConvertLoot>().Convert();
        EngineLoop.Run(1);
        Assert.Equal((1, 0, 40, 2), (succeeded, failed, loot.Get(Coin).Amount, loot.Get(Zap).Amount));

        // The second conversion needs 60 coins with only 40 held, so the failure callback runs and
        // nothing changes.
        popup.GetComponentInChildren<PopupConvertLoot>().Convert();
        EngineLoop.Run(1);
        Assert.Equal((1, 1, 40, 2), (succeeded, failed, loot.Get(Coin).Amount, loot.Get(Zap).Amount));
    }

    [Fact]
    public void StatsRecordTheGameEventsAtGeneralWorldAndFishLevel()
    {
        Boot();
        var stats = Me.Stats;
        GoFish(Pond);
        Message.Send(new MessageHookShot(null, null));
        Catch("fishGoldenKoi", 0.5f);
        Catch("fishPerch", 0.99f);
        var hook = new GameObject("hook").AddComponent<HookEntity>();
        hook.Hook(Spawn("fishPike", 0.2f));
        Message.Send(new MessageLineBreak(null, hook));
        var bass = Fish("fishBass", 0.5f);
        GameEvents.OnFishSold(bass);
        GameEvents.OnFishSentToMuseum(bass);
        PurchaseHelper.TryExpense(new Price(Coin, 40), null, null, null);
        // Read before the two completions below, because the player may already have completed
        // missions or bounties; each is expected to go up by exactly one.
        double missions = stats.GetWorldStat(W0, gameplayMissionCompleted), bounties = stats.GetGeneralStat(gameplayBountiesCompleted);
        GameEvents.OnMissionCompleted(Me.Progress.GetMissions(Place(Pond)).First());
        GameEvents.OnMissionCompleted(Me.Bounties.GetCurrentBounties().First());
        GameEvents.OnMuseumCollected(new Dictionary<MuseumProfile, Inventory> { { Me.Museums.GetMuseums().First(), Inv(Coin, 30) } });
        EngineLoop.Run(10);
        BackToMenu();
        // Out of any location: a tournament's rewards count for the world of its own location.
        GameEvents.OnTournamentRedeemed(Me.Tournaments.GetCurrentTournaments().Values.First(), new List<IReward> { new LootReward(Inv(LootDatabase.LOOT_TOURNAMENT_GOLD_ID, 1), "", null) });

        Func<StatsType, double> G = stats.GetGeneralStat, W = t => stats.GetWorldStat(W0, t);
        Func<string, StatsType, double> F = stats.GetFishStat;
        // The bass earns coins from the sale and from the museum; the general coin total adds the
        // 30 coins from the museum collection.
        int sold = bass.GetSellingPrice().Amount + bass.GetMuseumSellingPrice().Amount;
        // The array pairs each expected value with the stat at the same position, for example
        // three fish seen in world 0 (koi, perch and pike) and 40 coins spent.
        Assert.True(W(locationTimeSpent) > 0);
        Assert.Equal(new double[] { 1, 2, 1, 1, 1, 3, 1, 1, 3, 2, sold, sold + 30, 40, 2 * bass.GetXP(), missions + 1, bounties + 1, 30, 1 }, new[] {
            W(locationVisited), G(fishCaught), F("fishGoldenKoi", fishCaught), G(fishCaughtSpecial), F("fishPerch", fishCaughtS),
            W(fishSeen), W(gameplayLineCast), F("fishPike", gameplayLineBreak), W(gameplayFishBite), W(fishSold),
            F("fishBass", lootCoinsCollected), G(lootCoinsCollected), G(lootCoinsSpent), F("fishBass", lootXPCollected),
            W(gameplayMissionCompleted), G(gameplayBountiesCompleted), W(lootCoinsMuseumCollected), W(lootTournamentGoldCollected) });
        // The koi sells for more than the perch of higher quality.
        Assert.Equal("fishGoldenKoi", stats.GetBestCatch().Config.Id);
    }

    [Fact]
    public void ASavedStatOfUnknownTypeIsDroppedAndGeneralStatsFallBackToWorldsThenFish()
    {
        // A hand-written save: the general stats include an unknown type "fishEaten" and a
        // fishCaught of 0. World and fish stats are given for the fallbacks. Single quotes are
        // turned into double quotes to make valid JSON.
        PlayerPrefs.SetString("Player", ("{'Stats':{'General':[{'Type':'fishEaten','Value':3},{'Type':'fishSold','Value':2},{'Type':'fishCaught','Value':0}],"
            + "'Worlds':[{'WorldId':'world0','Stats':[{'Type':'fishCaught','Value':3},{'Type':'fishSold','Value':9}]},{'WorldId':'world1','Stats':[{'Type':'fishCaught','Value':4}]}],"
            + "'Fishes':[{'FishId':'fishPike','Stats':[{'Type':'gameplayLineBreak','Value':5}]},{'FishId':'fishBass','Stats':[{'Type':'gameplayLineBreak','Value':1}]}]}}").Replace('\'', '"'));
        Boot();
        var stats = Me.Stats;

        // fishSold is taken from the general stats (2). The stored 0 for fishCaught falls back to
        // the sum over worlds, 3 + 4 = 7. gameplayLineBreak, missing from general and world stats,
        // falls back to the fish stats, 5 + 1 = 6.
        Assert.Equal((2d, 7d, 6d), (stats.GetGeneralStat(fishSold), stats.GetGeneralStat(fishCaught), stats.GetGeneralStat(gameplayLineBreak)));
        // The fish encountered keep the order of the saved fish stats, and the unknown type is not
        // written back when saving.
        Assert.Equal(new[] { "fishPike", "fishBass" }, stats.GetFishesEncountered().Select(f => f.Id));
        Assert.DoesNotContain("fishEaten", Me.ToJsonData().toJson());
    }

    [Fact]
    public void ThePlayerScreenShowsAchievementsAndGearAndOpensCustomizeStatsAndAchievements()
    {
        Boot();
        Me.Loot.Add(Inv(Xp, 350), null);
        GoFish(Pond);
        // Three location visits and one koi catch, so the screen and its stats show values other
        // than their defaults.
        GoFish("locationRiver");
        GoFish(Pond);
        Catch("fishGoldenKoi", 0.5f);
        BackToMenu();
        var screen = Open(ContentPlayer.Create());

        // Texts are compared in screen order; the star and score use the same inline sprites as
        // the loot widgets.
        Assert.Equal(new[] { "1/5", "Player100001", "1" + Star, Score + "3" }, Texts(screen));
        Assert.Equal(8, Preview(screen));
        // The customize button is shown and the friend panel hidden, because this is the player's
        // own screen.
        Assert.True(Active(screen, "_customizeButton"));
        Assert.False(Active(screen, "_friendPlayerPanel"));

        screen.ShowPlayerStats();
        Assert.Equal(new[] { "3", "1" + Star, Score + "3", "1", "0" }, Texts(Top<WidgetStats>()));
        MenuManager.Instance.Pop();
        screen.ShowAchievements();
        Assert.NotNull(Top<ContentAchievements>());
        MenuManager.Instance.Pop();
        screen.ShowCustomizations();
        Assert.NotNull(Top<ContentCustomize>());
    }

    [Fact]
    public void AFriendsScreenShowsTheirPublicProfile()
    {
        Boot();
        Me.Loot.Add(Inv(Xp, 650), null);
        GoFish(Pond);
        Catch("fishGoldenKoi", 0.5f);
        Catch("fishPike", 0.9f);
        GameEvents.OnFishSold(Fish("fishBass", 0.5f));
        BackToMenu();
        // Going to the background uploads the public part of the save.
        EngineLoop.Pause(true);
        var friend = new ValnevexFriend("rid9", "Mia", null, DateTime.UtcNow, false);
        friend.PublicProfileData = ValnevexServer.GetPublicData(BackendManager.Instance.Credentials.Rid);
        var screen = Open(ContentPlayer.Create(friend));

        // The friend screen shows the uploaded data plus the friend panel. The customize button is
        // hidden, since another player's gear cannot be changed.
        Assert.Equal(new[] { "4", "1" + Star, Score + "8", "2", "1", "Mia", Score + "8" }, Texts(screen));
        Assert.Equal(8, Preview(screen));
        Assert.False(Active(screen, "_customizeButton"));
        Assert.True(Active(screen, "_friendPlayerPanel"));

        // A friend without public data shows as a new player in the default gear.
        friend.PublicProfileData = null;
        screen = ContentPlayer.Create(friend);
        // `Create` alone is enough here because the texts are read without pushing the screen. The
        // preview then has one image per default gear item.
        Assert.Equal(new[] { "1", "0" + Star, Score + "0", "0", "0", "Mia", Score + "0" }, Texts(screen));
        Assert.Equal(GearDB.GetDefaultGearItems().Count, Preview(screen));
    }

    private static Player Me => Player.Current;
    private static Inventory Inv(string id, int amount) => new Inventory(id, amount);
    private static LocationConfig Place(string id) => LocationDB.GetLocationConfig(id);
    private static string Sprite(string name) => InlineSpriteHelper.GetTMProSprite(name);
    private static string Star => Sprite(LootDatabase.LOOT_STAR_ID);
    private static string Score => Sprite(FoodType.fish.ToString());
    /// <summary>
    /// Looks up a fish's config; the overload below wraps it in a profile with the given factor, a
    /// second factor of 1 and a timer started at 0.
    /// </summary>
    private static FishConfig Fish(string id) => FishDB.GetFishConfig(id);
    private static FishProfile Fish(string id, float factor) => new FishProfile(Fish(id), factor, 1f, new Timer(0));
    private static T Top<T>() where T : Component => MenuManager.Instance.Top.GetComponentInChildren<T>();
    private static bool Active(Component screen, string child) => screen.transform.Find(child).gameObject.activeSelf;
    /// <summary>
    /// Pushes the screen as a menu and runs two steps so its texts and previews exist.
    /// </summary>
    private static ContentPlayer Open(ContentPlayer screen) { MenuManager.Instance.Push(MenuContent.Create(screen)); EngineLoop.Run(2); return screen; }
    /// <summary>
    /// Serializes the player to JSON text and parses it back, so it can be compared with the
    /// hashtable read from `PlayerPrefs`.
    /// </summary>
    private static Hashtable Json(Player player) => player.ToJsonData().toJson().hashtableFromJson();

    private static int Preview(ContentPlayer screen) => screen.GetComponentInChildren<WidgetFisherPreview>().GetComponentsInChildren<UnityEngine.UI.Image>().Length;

    // What the game logs as warnings while the action runs.
    private static string Warnings(Action action) { var old = Console.Error; var log = new StringWriter(); Console.SetError(log); try { action(); } finally { Console.SetError(old); } return log.ToString(); }

    // JSON in a comparable form: keys sorted, a null string read as empty.
    private static string Canon(object v)
    {
        // Hashtables are written with their keys sorted, so two saves that differ only in key
        // order give the same text.
        if (v is Hashtable h) return "{" + string.Join(",", h.Keys.Cast<string>().OrderBy(k => k).Select(k => k + ":" + Canon(h[k]))) + "}";
        if (v is ArrayList a) return "[" + string.Join(",", a.Cast<object>().Select(Canon)) + "]";
        // Scalars are formatted with the invariant culture, so numbers read the same on any
        // machine.
        return v == null ? "" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
    }

    // Opens the location as its fish list's Go button does, and goes back to the worlds screen.
    private static void GoFish(string id) { PopupFishList.Create(Place(id)).GetComponentInChildren<PopupFishList>().GoFish(); EngineLoop.Run(2); }
    /// <summary>
    /// Loads the menu on its world page, as leaving a location does, and waits two steps.
    /// </summary>
    private static void BackToMenu() { LoadingManager.Instance.Load(new LoadConfigMenu(LoadConfigMenu.NextMenuPage.world)); EngineLoop.Run(2); }

    /// <summary>
    /// Spawns the fish from a profile in the current location and returns the last `FishEntity`
    /// under the spawner, taken to be the one just added. A location must be loaded.
    /// </summary>
    private static FishEntity Spawn(string fishId, float factor) { var spawner = GameManager.Instance.Location.GetSpawnController(); spawner.SpawnFromProfile(Fish(fishId, factor)); return spawner.GetComponentsInChildren<FishEntity>().Last(); }
    /// <summary>
    /// Sends the catch message for a newly spawned fish, without the fight, as the game does once a
    /// catch succeeds.
    /// </summary>
    private static void Catch(string fishId, float factor) => Message.Send(new MessageCatchedEntity(null, Spawn(fishId, factor)));
}
