/*
 * UI tests that change the player's data through gear, loot, missions, saved progress and pause,
 * then run engine frames and read what the screens show. The data either comes from the helpers
 * after Boot, or is written to the "Player" preference by Save before Boot so the boot starts from
 * it. The helpers find shown components by type or by object name, and open the gear list for one
 * gear type.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Screens follow what the player has: gear lists, location missions, fish boards, coin and cash counters, pause.
public class ScreenFollowTests : GameTest
{
    private static ContentWorlds Worlds() { return MenuManager.Instance.Top.GetComponentInChildren<ContentWorlds>(); }

    /// <summary>
    /// Only active roots are searched, so a hidden screen is not found; the first match wins.
    /// </summary>
    private static T Shown<T>() where T : Component
    {
        return EngineLoop.Roots.Where(g => g != null && g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<T>()).FirstOrDefault();
    }

    private static T Field<T>(Component root, string name) where T : Component
    {
        // Passing true includes inactive children. First throws when no child has that name, which
        // fails the test.
        return root.GetComponentsInChildren<T>(true).First(c => c.name == name);
    }

    private static void Give(string lootId, int amount) { Player.Current.Loot.Add(new Inventory(lootId, amount), null); }

    private static WidgetGears OpenGears(string type)
    {
        // Three frames let the gear widget appear before it is searched for.
        Worlds().ShowGears();
        EngineLoop.Run(3);
        WidgetGears gears = Shown<WidgetGears>();
        gears.SelectType(type);
        return gears;
    }

    private static void SellCowboyHat(WidgetGears gears)
    {
        // The hat is redeemed first so there is one to sell, and the hat tab is selected so its
        // entry is listed. The two frames let the sell popup open.
        new GearReward(Databases.GearDB.GetGearConfig("gearHatCowboy"), 1, null, null).Redeem();
        gears.SelectType("hat");
        gears.GetComponentsInChildren<WidgetGear>().Single(g => Texts(g).Contains("Cowboy Hat")).ShowSell();
        EngineLoop.Run(2);
        Shown<PopupGearSell>().Sell();
    }

    /// <summary>
    /// Must be called before Boot. The preference holds the player as JSON.
    /// </summary>
    private static void Save(Hashtable player) { PlayerPrefs.SetString("Player", player.toJson()); }

    [Fact]
    public void TheGearListShowsARefilledChargeAndDropsASoldGear()
    {
        Boot();
        Give(LootDatabase.LOOT_COIN_ID, 500);
        WidgetGears baits = OpenGears("bait");
        // The 500 coins pay for the refill. The refilled earthworm, the second entry, then shows a
        // charge of 50.
        baits.GetComponentsInChildren<WidgetGear>().Single(g => Texts(g).Contains("Earthworm")).Refill();
        EngineLoop.Run(1);
        Assert.Equal(new[] { "Earthworm", "50" }, Texts(baits.GetComponentsInChildren<WidgetGear>()[1]));

        SellCowboyHat(baits);
        EngineLoop.Run(1);
        // The hat tab stays selected after the sale, and it now lists only the bucket hat.
        Assert.Equal(new[] { "Bucket Hat" }, baits.GetComponentsInChildren<WidgetGear>().Select(g => Texts(g)[0]));
    }

    [Fact]
    public void MenusShowCoinsAndCashAndSoldGearsCoinsLandOnTheCoinCounter()
    {
        Boot();
        Give(LootDatabase.LOOT_CASH_ID, 7);
        int collected = 0;
        Action<string> onCollected = id => collected++;
        // Counts the loot-collected events raised over the 30 frames. The handler is removed in
        // finally so it never outlives the test.
        GameEvents.LootCollectedEvent += onCollected;
        try
        {
            SellCowboyHat(OpenGears("hat"));
            EngineLoop.Run(30);
        }
        finally
        {
            GameEvents.LootCollectedEvent -= onCollected;
        }
        MenuContent menu = (MenuContent)MenuManager.Instance.Top;
        // The coin counter shows the 300 from the sold hat and the cash counter shows 7. The event
        // was raised 17 times, and no loot item visual is left afterwards.
        Assert.Equal("<sprite=6>300", Field<TMPro.TextMeshProUGUI>(Field<WidgetInventory>(menu, "_coins"), "_label").text);
        Assert.Equal("<sprite=5>7", Field<TMPro.TextMeshProUGUI>(Field<WidgetInventory>(menu, "_cash"), "_label").text);
        Assert.Equal(17, collected);
        Assert.Empty(EngineLoop.Roots.Where(g => g != null).SelectMany(g => g.GetComponentsInChildren<LootItemVisual>(true)));
    }

    [Fact]
    public void TheLocationPopupsBadgeAndProgressFollowAClaim()
    {
        // A saved count of 1 for the pond's special-fish mission makes it claimable, so the badge
        // shows 1. Claiming hides the badge and sets the pond's progress to 20%.
        Hashtable special = new Hashtable { { "Id", "locationPond.catchFishSpecial" }, { "Count", 1 } };
        Save(new Hashtable { { "Progress", new Hashtable { { "Missions", new ArrayList { special } } } } });
        Boot();
        Worlds().ShowLocation("locationPond");
        EngineLoop.Run(2);
        ContentLocation location = Shown<ContentLocation>();
        WidgetNumberedMissionsBadge badge = location.GetComponentInChildren<WidgetNumberedMissionsBadge>();
        Assert.Equal("1", Texts(badge).Single());

        location.GetComponentInChildren<WidgetMission>().Claim();
        EngineLoop.Run(1);
        Assert.False(badge.gameObject.activeSelf);
        Assert.Equal("20%", Texts(location.GetComponentInChildren<WidgetLocationMission>()).Single());
    }

    [Fact]
    public void FishBoardsShowTheLengthOfTheCatch()
    {
        // The saved fish book holds a pike with factor 0.5.
        Save(new Hashtable { { "FishBook", new Hashtable { { "Book", new ArrayList { new Hashtable { { "FishId", "fishPike" }, { "Factor", 0.5 } } } } } } });
        Boot();
        PopupManager.Instance.Pop(); // the museum's launch claim popup
        Worlds().ShowLocation("locationPond");
        EngineLoop.Run(2);
        Shown<ContentLocation>().OnTabSelected(ContentLocation._regularTabId);
        Shown<ContentLocation>().GetComponentsInChildren<WidgetFishListEntry>().Single(e => e.FishConfig.Id == "fishPike").ShowFish();
        EngineLoop.Run(5);
        // The expected text is the saved pike's formatted length. The fish popup's friend and
        // ranked entries must both contain it, and so must the full ranked board.
        string length = UnitUtil.GetFormattedLength(Player.Current.FishBook.GetFishProfile("fishPike").GetLength());
        PopupFish fish = Shown<PopupFish>();
        Assert.Contains(length, Texts(Field<WidgetLeaderboardFriendsEntry>(fish, "_leaderboardFriend")));
        Assert.Contains(length, Texts(Field<WidgetLeaderboardRankedEntry>(fish, "_leaderboardRanked")));

        fish.ShowLeaderboardRanked();
        EngineLoop.Run(3);
        Assert.Contains(length, Texts(Shown<PopupLeaderboardFish>().GetComponentInChildren<WidgetLeaderboardRankedEntry>()));
    }

    [Fact]
    public void TimeAtALocationStopsWhileTheGameIsPaused()
    {
        Boot();
        Worlds().ShowLocation("locationPond");
        EngineLoop.Run(2);
        Shown<PopupFishList>().GoFish();
        EngineLoop.Run(2);
        // Reads the stat again on every call, so it always gives the current value.
        Func<double> spent = () => Player.Current.Stats.GetWorldStat("world0", StatsType.locationTimeSpent);

        // The game stays paused for 300 ms of real time. Had that time been counted, the stat
        // would grow by about 0.3, so a smaller growth shows the paused time was left out. The
        // save runs before the second read.
        EngineLoop.Pause(true);
        double paused = spent();
        Thread.Sleep(300);
        EngineLoop.Pause(false);
        Player.Current.Save();
        Assert.True(spent() - paused < 0.3);
    }
}
