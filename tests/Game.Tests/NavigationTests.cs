/*
 * Tests that walk from the world map to every menu, popup and play session only through the
 * callbacks the game's own buttons call. `Worlds()` finds the map on the top menu, and
 * `Shown<T>()` searches every active root, so popups and pages outside the menu stack are found
 * too. Each action is followed by a couple of engine steps before the result is checked. The tests
 * also cover the locked and unknown location pins, the in-play HUD, the cheats page and the gear
 * entries.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Every screen is reached from the start through the game's own button callbacks.
public class NavigationTests : GameTest
{
    /// <summary>
    /// Looked up again on every call, since each push or load can replace the top menu.
    /// </summary>
    private static ContentWorlds Worlds() { return MenuManager.Instance.Top.GetComponentInChildren<ContentWorlds>(); }

    /// <summary>
    /// Collects every component of type `T` under the engine's active roots, skipping roots that
    /// are null or inactive, so a component under a closed or inactive root is not counted.
    /// </summary>
    private static T[] Shown<T>() where T : Component
    {
        return EngineLoop.Roots.Where(g => g != null && g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<T>()).ToArray();
    }

    private static int Coins() { return Player.Current.Loot.Get(LootDatabase.LOOT_COIN_ID).Amount; }

    private static void Catch(string fishId)
    {
        Message.Send(new MessageCatchedEntity(null, FishFactory.CreateFish(new FishProfile(Databases.FishDB.GetFishConfig(fishId), 0.5f, 1f, null))));
        EngineLoop.Run(2);
    }

    [Fact]
    public void TheWorldMapButtonsOpenEachMenuAndPopup()
    {
        Boot();
        (System.Action open, System.Type screen)[] buttons = {
            (Worlds().ShowShop, typeof(ContentShop)), (Worlds().ShowGears, typeof(ContentGears)),
            (Worlds().ShowFriends, typeof(ContentFriends)), (Worlds().ShowTournaments, typeof(ContentTournaments)),
            (Worlds().ShowMuseums, typeof(ContentMuseums)), (Worlds().ShowQuests, typeof(ContentQuests)),
            (Worlds().ShowPlayer, typeof(ContentPlayer)),
        };
        foreach (var button in buttons)
        {
            // Opens the screen, waits two steps, checks that the top menu holds content of that
            // type, then pops it so the map is on top for the next button.
            button.open();
            EngineLoop.Run(2);
            Assert.Contains(MenuManager.Instance.Top.GetComponentsInChildren<ContentMenu>(), c => c.GetType() == button.screen);
            MenuManager.Instance.Pop();
        }
        // After all the pops the map is back on top.
        Assert.NotNull(Worlds());

        Worlds().ShowRatingLeaderboard();
        EngineLoop.Run(2);
        Assert.Single(Shown<PopupLeaderboardRating>());
        // The leaderboard popup is popped so the check after it finds exactly one credits popup.
        PopupManager.Instance.Pop();
        Worlds().ShowCredits();
        EngineLoop.Run(2);
        Assert.Single(Shown<PopupCredits>());
    }

    // A locked or unknown pin opens nothing; an unlocked one opens its fish list, whose GoFish
    // plays the location and takes the list away.
    [Fact]
    public void ALocationPinOpensItsFishListOnlyWhenUnlockedAndGoFishLeavesNoPopup()
    {
        Boot();
        // The river is still locked at boot and "locationNowhere" is not a location; neither opens
        // a popup.
        Worlds().ShowLocation("locationRiver");
        Worlds().ShowLocation("locationNowhere");
        EngineLoop.Run(2);
        Assert.Empty(Shown<Popup>());

        Worlds().ShowLocation("locationPond");
        EngineLoop.Run(2);
        // The pond's fish-list popup has the location's name as its first text.
        Assert.Equal("Quiet Pond", Texts(Shown<Popup>().Single())[0]);
        Shown<PopupFishList>().Single().GoFish();
        EngineLoop.Run(2);
        Assert.Equal("locationPond", GameManager.Instance.Location.Config.Id);
        Assert.Empty(Shown<Popup>());
        // Starting play leaves no popup and an empty menu stack.
        Assert.Null(MenuManager.Instance.Top);
    }

    // In play: the cheats' fish list catches a fish; the completed mission must be claimed, then
    // the fish book collection shows; back on the map no popup is left.
    [Fact]
    public void InPlayTheHudShowsCheatsMissionsAndTheFishBookThenGoesBackToTheMap()
    {
        Boot();
        Worlds().ShowLocation("locationPond");
        EngineLoop.Run(2);
        Shown<PopupFishList>().Single().GoFish();
        EngineLoop.Run(2);
        GameplayLocation location = GameManager.Instance.Location;
        // The HUD's cheat popup opens its fish list, and an entry's `Catch` lands the perch
        // without playing out the fight.
        location.ShowCheats();
        EngineLoop.Run(2);
        Shown<PopupInGameCheat>().Single().ShowFishCheatPopup();
        EngineLoop.Run(2);
        Shown<WidgetCheatFishListEntry>().First(e => e.FishConfig.Id == "fishPerch").Catch();
        EngineLoop.Run(2);

        Popup mission = Shown<Popup>().Single();
        Assert.Equal(new[] { "Mission", "Catch a Perch" }, Texts(mission).Take(2));
        // Popping does not remove the completed-mission popup: the same popup is still the one
        // shown and must be claimed.
        PopupManager.Instance.Pop();
        EngineLoop.Run(1);
        Assert.Same(mission, Shown<Popup>().Single());
        int coins = Coins();
        // Claiming the mission pays 40 coins.
        Shown<PopupLocationMission>().Single().ExecuteDefaultAction();
        EngineLoop.Run(2);
        Assert.Equal(coins + 40, Coins());
        // The bounty for the perch, then the fish book.
        Shown<PopupLocationMission>().Single().ExecuteDefaultAction();
        EngineLoop.Run(2);
        Assert.Equal("Collection", Texts(Shown<Popup>().Single())[0]);
        Assert.NotNull(Shown<PopupFishbookCollection>().Single());

        // Going back to the map ends the session, so `GameManager` no longer exists, and it leaves
        // no popup behind.
        location.BackToMap();
        EngineLoop.Run(2);
        Assert.False(GameManager.IsCreated());
        Assert.Empty(Shown<Popup>());
        Assert.NotNull(Worlds());
    }

    // The cheats page stands in place of the menus; its fish list is the latest location's, and a
    // catch from it needs no session. Closing it loads the map without it, where "unlock everything" opens every location.
    [Fact]
    public void TheCheatsPageCatchesWithoutASessionUnlocksEverythingAndItsCloseLoadsTheMap()
    {
        Boot();
        Worlds().ShowCheats();
        EngineLoop.Run(2);
        // The cheats page is a separate page, not a menu, so the menu stack is empty while it is
        // open.
        MenuCheats cheats = Shown<MenuCheats>().Single();
        Assert.Null(MenuManager.Instance.Top);

        cheats.Fish();
        EngineLoop.Run(2);
        Shown<WidgetCheatFishListEntry>().First(e => e.FishConfig.Id == "fishPike").Catch();
        // The pike is recorded in the fish book without any play session running.
        Assert.NotNull(Player.Current.FishBook.GetFishProfile("fishPike"));

        cheats.UnlockEverything();
        cheats.Close();
        EngineLoop.Run(2);
        // Compares with `==`, so Unity's check for destroyed objects applies: the page is gone
        // after closing. The unlock then lets the river pin open its fish list.
        Assert.True(cheats == null);
        Worlds().ShowLocation("locationRiver");
        EngineLoop.Run(2);
        Assert.Equal("Rushing River", Texts(Shown<Popup>().Single())[0]);
    }

    [Fact]
    public void AGearEntryShowsItsDetailsSellsOnlyUnequippedGearAndRefillsToTheMaximum()
    {
        Boot();
        // 1000 coins pay for the worm's full refill, and the new cap gives a second hat entry.
        Player.Current.Loot.Add(new Inventory(LootDatabase.LOOT_COIN_ID, 1000), null);
        new GearReward(Databases.GearDB.GetGearConfig("gearHatCap"), 1, null, null).Redeem();
        Worlds().ShowGears();
        EngineLoop.Run(2);
        WidgetGear[] hats = Shown<WidgetGear>();
        // The first entry is the equipped Bucket Hat. Its `ShowSell` is expected to open nothing,
        // so the one `PopupGear` shown comes from `ShowDetails`.
        hats[0].ShowSell();
        hats[0].ShowDetails();
        EngineLoop.Run(2);
        Assert.Contains("Bucket Hat", Texts(Shown<PopupGear>().Single()));
        PopupManager.Instance.Pop();
        // The unequipped Cap does open its sell popup.
        hats[1].ShowSell();
        EngineLoop.Run(2);
        Assert.Contains("Cap", Texts(Shown<PopupGearSell>().Single()));
        PopupManager.Instance.Pop();

        Shown<WidgetGears>().Single().SelectType("bait");
        // Refilling from the entry fills the worm to its maximum of 50 at 10 coins per charge, so
        // 1000 coins become 500.
        Shown<WidgetGear>().Single(w => Texts(w).Contains("Earthworm")).Refill();
        EngineLoop.Run(2);
        Assert.Equal(50, Player.Current.Gear.GetInventoryById("gearBaitWorld0Worm").Single().Charge);
        Assert.Equal(500, Coins());
        Shown<WidgetGear>().Single(w => Texts(w).Contains("Bread Crumbs")).Refill();
        EngineLoop.Run(2);
        // The bread crumbs already have an unlimited charge (`int.MaxValue`), and their refill
        // costs nothing.
        Assert.Equal(int.MaxValue, Player.Current.Gear.GetInventoryById("gearBaitWorld0Basic").Single().Charge);
        Assert.Equal(500, Coins());
    }
}
