/*
 * Tests for the player's gear profile, covering which gear is equipped, owned, marked as new,
 * sold, refilled, used on a cast or upgraded. They also cover the menus and popups that show gear,
 * customizations and the customize shop. Each test starts from `Boot()` and drives the game
 * through the same singletons the game uses: `Player.Current`, `MenuManager`, `PopupManager`,
 * `GameEvents` and `EngineLoop`. Screens are pushed and then given a few engine steps before their
 * texts are read. Handlers added to global `GameEvents` are always removed in a `finally` block,
 * so a failing assertion cannot leave them attached for later tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Store;
using UnityEngine;
using Xunit;

public class GearTests : GameTest
{
    /// <summary>
    /// Read through each time it is used, so the profile seen after `Player.LoadCurrent()` is
    /// always the newly loaded one.
    /// </summary>
    private static PlayerGearProfile Gear { get { return Player.Current.Gear; } }

    /// <summary>
    /// Reads the current amount of a loot id; the tests below expect an id the player never
    /// received to read as 0.
    /// </summary>
    private static int Amount(string lootId) { return Player.Current.Loot.Get(lootId).Amount; }

    private static void Give(string lootId, int amount) { Player.Current.Loot.Add(new Inventory(lootId, amount), null); }

    // Gear as a reward gives it: a new UID each time.
    private static Gear AddGear(string gearId)
    {
        new GearReward(Databases.GearDB.GetGearConfig(gearId), 1, null, null).Redeem();
        return Gear.GetInventoryById(gearId).Last();
    }

    /// <summary>
    /// Wraps the content in a menu, pushes it on the menu stack and runs three engine steps so its
    /// widgets exist before the test reads them. Returns the same content object to allow chaining.
    /// </summary>
    private static T Open<T>(T content) where T : ContentMenu
    {
        MenuManager.Instance.Push(MenuContent.Create(content));
        EngineLoop.Run(3);
        return content;
    }

    /// <summary>
    /// Popup counterpart of `Open`: pushes the popup and runs three engine steps before returning
    /// it.
    /// </summary>
    private static Popup Show(Popup popup)
    {
        PopupManager.Instance.Push(popup);
        EngineLoop.Run(3);
        return popup;
    }

    [Fact]
    public void InitEquipsTheDefaultsAndAddStoresNewGear()
    {
        Boot();
        Assert.Equal("gearRod1", Gear.GetEquippedByType(GearType.rod).GearId);
        Assert.Equal("gearCharacterHunter", Gear.GetEquippedByType(GearType.character).GearId);
        // Penny is owned from the start as well as the equipped Hunter; a later test relies on
        // this when the equipped character is removed.
        Assert.Equal(1, Gear.GetUniqueGearCount("gearCharacterPenny"));
        // The starting worm bait is owned with no charge, which is why it cannot be cast until it
        // is refilled.
        Assert.Equal(0, Gear.GetInventoryById("gearBaitWorld0Worm").Single().Charge);
        Assert.False(Gear.HasNewCustomizationsAvailable());

        Gear cap = AddGear("gearHatCap");

        // A newly gained hat is stored but not equipped; it only shows up in the new-customizables
        // list.
        Assert.Equal("gearHatDefault", Gear.GetEquippedByType(GearType.hat).GearId);
        Assert.Equal(new[] { "gearHatCap" }, Gear.GetNewCustomizables().Select(c => c.Id));
        // The gear is created with the UID of the existing worm entry, and `Single()` confirms the
        // profile still holds exactly one worm, now with a charge of 5, rather than a second copy.
        Gear.Add(GearFactory.CreateGear("gearBaitWorld0Worm", 5, "gearBaitWorld0Worm"), null);
        Assert.Equal(5, Gear.GetInventoryById("gearBaitWorld0Worm").Single().Charge);
        Assert.True(Gear.TryEquip(cap.UID));

        // A save and reload round trip; both the equipped hat's UID and the worm's charge must
        // survive it.
        Player.Current.Save();
        Player.LoadCurrent();
        Assert.Equal(cap.UID, Gear.GetEquippedByType(GearType.hat).UID);
        Assert.Equal(5, Gear.GetInventoryById("gearBaitWorld0Worm").Single().Charge);
    }

    [Fact]
    public void ContentGearsShowsTheGearsOfATypeAndItsShop()
    {
        Boot();
        ContentGears gears = Open(ContentGears.Create(GearType.rod));
        Assert.Contains("Bamboo Rod", Texts(gears));

        // The shop tab replaces the owned list: the owned Bamboo Rod disappears and the Carbon Rod
        // offered for sale shows. One engine step is enough for the tab switch to take effect.
        gears.SelectTab(ContentGears._shopTabId);
        EngineLoop.Run(1);
        Assert.DoesNotContain("Bamboo Rod", Texts(gears));
        Assert.Contains("Carbon Rod", Texts(gears));

        gears.SelectTab(ContentGears._gearsTabId);
        Assert.Contains("Bamboo Rod", Texts(gears));
    }

    [Fact]
    public void PopupGearShowsTheGearAndPopupGearSellSellsItForCoins()
    {
        Boot();
        Popup info = Show(PopupGear.Create(Gear.GetEquippedByType(GearType.rod)));
        Assert.Contains("Bamboo Rod", Texts(info));
        // The rod's charge counter starts as 0 of 3; the `Repair` call that follows is expected to
        // go through without an error.
        Assert.Contains(Texts(info), t => t.EndsWith(" 0/3"));
        info.Content.GetComponent<PopupGear>().Repair();
        info.Close();
        // Lets the closed popup go away before the sell popup is shown.
        EngineLoop.Run(2);

        Gear cowboy = AddGear("gearHatCowboy");
        int spawned = 0;
        Action<string, MovingBody> onSpawned = (id, body) => spawned++;
        // Counts every loot-spawn event raised while the hat is being sold; the count is checked
        // after the handler has been removed again.
        GameEvents.LootSpawnedEvent += onSpawned;
        try
        {
            Popup sell = Show(PopupGearSell.Create(cowboy));
            Assert.Contains("Cowboy Hat", Texts(sell));
            // The sell popup shows a price of 300, and 300 is also the exact coin balance after
            // the sale, so the shown price is what gets paid.
            Assert.Contains(Texts(sell), t => t.EndsWith("300"));

            sell.Content.GetComponent<PopupGearSell>().Sell();
            EngineLoop.Run(2);
        }
        finally
        {
            GameEvents.LootSpawnedEvent -= onSpawned;
        }
        Assert.Equal(300, Amount(LootDatabase.LOOT_COIN_ID));
        Assert.Equal(0, Gear.GetUniqueGearCount("gearHatCowboy"));
        // The sale raises 17 loot-spawn events, and the sold hat is gone from the profile.
        Assert.Equal(17, spawned);
    }

    [Fact]
    public void ContentCustomizeCountsThePreviewAndClearsMarksOfALeftTab()
    {
        Boot();
        // Loads the badge prefab, using the widget's type name as its resource path, so the test
        // can watch the "!" that marks new customizations.
        GameObject badge = GameObject.Instantiate(Resources.Load(typeof(WidgetCustomizationBadge).ToString())) as GameObject;
        EngineLoop.Run(1);
        Assert.DoesNotContain("!", Texts(badge.transform));

        AddGear("gearHatCap");
        AddGear("gearBoatCanoe");
        Assert.Contains("!", Texts(badge.transform));

        ContentCustomize customize = Open(ContentCustomize.Create(GearType.hat));
        // Only the hat names remain once texts starting with "<" and the "x/y" counters are
        // filtered out; their order (Bucket Hat, then Cap) is why the second `WidgetGear` below is
        // the Cap.
        Assert.Equal(new[] { "Bucket Hat", "Cap" }, Texts(customize).Where(t => !t.StartsWith("<") && !t.Contains("/")));
        // Owned-out-of-available counters for the customization types. Adding the straw hat below
        // turns the hats' 2/6 into 3/6 while the screen stays open.
        Assert.Equal(new[] { "2/3", "2/6", "2/3" }, Texts(customize).Where(t => t.Contains("/")));
        // The fisher preview is built from eight images.
        Assert.Equal(8, customize.GetComponentInChildren<WidgetFisherPreview>().GetComponentsInChildren<UnityEngine.UI.Image>().Length);

        // Clicking the Cap's button equips it at once, with no confirmation step.
        customize.GetComponentsInChildren<WidgetGear>()[1].GetComponentInChildren<WidgetButton>().Button.onClick.Invoke();
        Assert.Equal("gearHatCap", Gear.GetEquippedByType(GearType.hat).GearId);
        AddGear("gearHatStraw");
        Assert.Contains("3/6", Texts(customize));

        // Leaving the hat tab clears only the hats' new marks: the canoe boat is still new, and
        // the badge keeps its "!".
        customize.SelectTab(ContentCustomize._charactersTabId);
        Assert.Equal(new[] { "gearBoatCanoe" }, Gear.GetNewCustomizables().Select(c => c.Id));
        Assert.Contains("Penny", Texts(customize));
        Assert.Contains("!", Texts(badge.transform));

        // Closing the customize menu clears the remaining new marks; three engine steps let the
        // badge refresh.
        MenuManager.Instance.Pop();
        EngineLoop.Run(3);
        Assert.False(Gear.HasNewCustomizationsAvailable());
        Assert.DoesNotContain("!", Texts(badge.transform));
    }

    [Fact]
    public void CustomizeShopShowsTheTackleBoxesAndBuysOneWithCash()
    {
        Boot();
        ContentShop shop = Open(ContentShop.Create());
        Assert.True(shop.gameObject.activeInHierarchy);

        // With no coins, no customization can be afforded. 500 coins is enough, and 500 is also
        // the plastic box's shown price.
        Assert.False(Gear.CanAffordCustomization());
        Give(LootDatabase.LOOT_COIN_ID, 500);
        Assert.True(Gear.CanAffordCustomization());
        // `GoToShop` replaces the top menu, so the shop is found again through
        // `MenuManager.Instance.Top` after the engine has run.
        Open(ContentCustomize.Create()).GoToShop();
        EngineLoop.Run(3);
        ContentCustomizeShop customize = MenuManager.Instance.Top.GetComponentInChildren<ContentCustomizeShop>();
        WidgetCustomizeShopItem[] items = customize.GetComponentsInChildren<WidgetCustomizeShopItem>();
        Assert.Equal(3, items.Length);
        string[] plastic = Texts(items[0]);
        Assert.Equal("Plastic Tackle Box", plastic[0]);
        Assert.EndsWith("500", plastic[1]);
        // Each odds line is cut at its first space or '%' to keep only the number, for example
        // "70.0% ..." becomes "70.0". The plastic box lists three odds.
        Assert.Equal(new[] { "70.0", "25.0", "5.0" }, plastic.Skip(2).Select(t => t.Split(' ', '%')[0]));
        // Texts other than the name and the price are the odds lines, so the second box lists
        // four.
        Assert.Equal(4, Texts(items[1]).Length - 2);
        // Only the first item shows its badge while the player holds exactly 500 coins.
        Assert.Equal(new[] { true, false, false }, items.Select(i => i.transform.Find("_badge").gameObject.activeSelf));

        List<ProductConfig> bought = new List<ProductConfig>();
        Action<ProductConfig> onBought = p => bought.Add(p);
        GameEvents.ProductPurchaseEvent += onBought;
        try
        {
            // Buys the plastic box for its 500-coin price. The purchase event must report
            // `productCustomize1`; afterwards the coins are at 0, the plastic tackle-box loot
            // reads 0 and the item's badge is hidden.
            items[0].PurchaseWithCash();
        }
        finally
        {
            GameEvents.ProductPurchaseEvent -= onBought;
        }
        Assert.Equal(new[] { "productCustomize1" }, bought.Select(p => p.Id));
        Assert.Equal(0, Amount(LootDatabase.LOOT_COIN_ID));
        Assert.Equal(0, Amount(LootDatabase.LOOT_TACKLE_BOX_PLASTIC_ID));
        Assert.False(items[0].transform.Find("_badge").gameObject.activeSelf);
    }

    [Fact]
    public void EquippingNeedsTheLevelOrTheCheatAndAnUpgradableTierReplacesTheLastOne()
    {
        Boot();
        Gear worm = Gear.GetInventoryById("gearBaitWorld0Worm").Single();
        // The worm cannot be equipped before the player has the needed XP, and an unowned UID is
        // refused; basic bait stays equipped.
        Assert.False(Gear.TryEquip(worm.UID));
        Assert.Equal("gearBaitWorld0Basic", Gear.GetEquippedByType(GearType.bait).GearId);
        Assert.False(Gear.TryEquip("notOwned"));

        Give(LootDatabase.LOOT_XP_ID, 100);
        Assert.True(Gear.TryEquip(worm.UID));
        // Equipping the worm leaves the basic bait in the inventory. Compare the rod below, whose
        // earlier tier is removed.
        Assert.Equal(1, Gear.GetUniqueGearCount("gearBaitWorld0Basic"));

        Gear rod2 = AddGear("gearRod2");
        // A rod the level does not yet allow is refused until the UnlockEverything cheat is on.
        // Equipping gear that is already equipped still returns true.
        Assert.False(Gear.TryEquip(rod2.UID));
        AutoSingleton<CheatsManager>.Instance.UnlockEverything.Toggle();
        Assert.True(Gear.TryEquip(rod2.UID));
        Assert.True(Gear.TryEquip(rod2.UID));
        Assert.Equal(1, Gear.GetUniqueGearCount("gearRod2"));
        // Toggled back off so the cheat does not stay on for other tests. Equipping rod 2 has
        // removed rod 1 from the inventory.
        AutoSingleton<CheatsManager>.Instance.UnlockEverything.Toggle();
        Assert.Equal(0, Gear.GetUniqueGearCount("gearRod1"));
    }

    [Fact]
    public void RemovingEquippedGearFallsBackToAnUnlimitedOneAndSellingPaysHalfThePriceOnce()
    {
        Boot();
        // Removing the equipped character makes the game equip Penny in its place.
        Gear.Remove(Gear.GetEquippedByType(GearType.character));
        Assert.Equal("gearCharacterPenny", Gear.GetEquippedByType(GearType.character).GearId);

        Gear captain = AddGear("gearCharacterCaptain");
        Gear.Sell(captain);
        // Selling the captain pays 15 cash. The second sale of the same, now removed, entry pays
        // nothing more.
        Assert.Equal(15, Amount(LootDatabase.LOOT_CASH_ID));
        Gear.Sell(captain);
        Assert.Equal(15, Amount(LootDatabase.LOOT_CASH_ID));
    }

    [Fact]
    public void RefillPaysPerChargeAndRefusesPastTheMaximumOrWithoutCoins()
    {
        Boot();
        Gear worm = Gear.GetInventoryById("gearBaitWorld0Worm").Single();
        Give(LootDatabase.LOOT_COIN_ID, 100);

        // The worm's price is 10 coins per charge and its maximum charge is 50: 51 charges go past
        // the maximum and are refused without spending anything.
        Gear.Refill(worm, 51);
        Assert.Equal(0, worm.Charge);
        Assert.Equal(100, Amount(LootDatabase.LOOT_COIN_ID));

        // 11 charges would cost 110 coins against the 100 held, so the refill is refused; 10
        // charges cost exactly 100.
        Gear.Refill(worm, 11);
        Assert.Equal(0, worm.Charge);
        Assert.Equal(100, Amount(LootDatabase.LOOT_COIN_ID));

        Gear.Refill(worm, 10);
        Assert.Equal(10, worm.Charge);
        Assert.Equal(0, Amount(LootDatabase.LOOT_COIN_ID));

        Give(LootDatabase.LOOT_COIN_ID, 1000);
        // Refilling the rod is expected to leave the coin balance untouched. After that, 10 + 41
        // would go past 50, so it is refused.
        Gear.Refill(Gear.GetEquippedByType(GearType.rod), 1);
        Gear.Refill(worm, 41);
        Assert.Equal(10, worm.Charge);
        Assert.Equal(1000, Amount(LootDatabase.LOOT_COIN_ID));

        // 10 + 40 reaches the maximum of 50 and costs 40 × 10 = 400 coins, so 1000 becomes 600.
        Gear.Refill(worm, 40);
        Assert.Equal(50, worm.Charge);
        Assert.Equal(600, Amount(LootDatabase.LOOT_COIN_ID));
    }

    [Fact]
    public void CastingUsesEveryEquippedGearOnlyWhenAllAreUsableInTheLocationsWorld()
    {
        Boot();
        List<GearType> failed = new List<GearType>();
        // With no location loaded the cast fails, and bait is the only type reported to the
        // failure callback.
        Assert.False(Gear.TryCast(null, failed.Add));
        Assert.Equal(new[] { GearType.bait }, failed);

        GameManager.StartGame(new GameConfig(Databases.LocationDB.GetLocationConfig("locationPond")));
        bool cast = false;
        // In the pond the default equipment casts, and the success callback runs synchronously
        // before `TryCast` returns.
        Assert.True(Gear.TryCast(() => cast = true, null));
        Assert.True(cast);

        Give(LootDatabase.LOOT_XP_ID, 300);
        Gear worm = Gear.GetInventoryById("gearBaitWorld0Worm").Single();
        Gear.TryEquip(worm.UID);
        failed.Clear();
        // The equipped worm still has no charge, so bait is reported as unusable.
        Assert.False(Gear.TryCast(null, failed.Add));
        Assert.Equal(new[] { GearType.bait }, failed);

        worm.Charge = 2;
        Assert.True(Gear.TryCast(null, null));
        // A successful cast uses one charge of the bait: 2 becomes 1.
        Assert.Equal(1, worm.Charge);

        Gear shrimp = Gear.GetInventoryById("gearBaitWorld1Shrimp").Single();
        shrimp.Charge = 5;
        // The shrimp is world-1 bait while the pond is in world 0. Together with an empty rod,
        // both types fail. The report order is not fixed, so the list is sorted by name before
        // comparing.
        Gear.TryEquip(shrimp.UID);
        Gear.GetEquippedByType(GearType.rod).Charge = 0;
        failed.Clear();
        Assert.False(Gear.TryCast(null, failed.Add));
        Assert.Equal(new[] { GearType.bait, GearType.rod }, failed.OrderBy(t => t.ToString()));
        // The shrimp keeps its 5 charges because the cast as a whole failed.
        Assert.Equal(5, shrimp.Charge);
    }

    [Fact]
    public void UpgradesAreAffordableOnTheUpgradeOrNextTierPriceAndNewOnesAreThoseNotYetSeen()
    {
        Boot();
        Assert.False(Gear.CanAffordGearUpgrade());
        Give(LootDatabase.LOOT_COIN_ID, 200);
        // 200 coins are enough to upgrade the rod but not the hat. The types with a new affordable
        // upgrade are line, reel and rod.
        Assert.True(Gear.CanAffordGearUpgrade(GearType.rod));
        Assert.False(Gear.CanAffordGearUpgrade(GearType.hat));
        Assert.Equal(new[] { GearType.line, GearType.reel, GearType.rod }, Gear.GetNewUpgradableGearTypes().OrderBy(t => t.ToString()));

        // Marking the upgrades as viewed makes none of them count as new.
        Gear.UpdateLastViewedUpgrades();
        Assert.False(Gear.HasNewUpgradesAvailable());

        // Adds and equips a rod-1 entry built with a fourth constructor argument of 3; after that
        // 200 coins no longer cover the rod's upgrade, but 1500 do.
        Gear.Add(new Gear("gearRod1", int.MaxValue, "maxedRod", 3), null);
        Gear.TryEquip("maxedRod");
        Assert.False(Gear.CanAffordGearUpgrade(GearType.rod));
        Give(LootDatabase.LOOT_COIN_ID, 1300);
        Assert.True(Gear.CanAffordGearUpgrade(GearType.rod));

        Give(LootDatabase.LOOT_XP_ID, 1000);
        Gear.Add(new Gear("gearReel2", int.MaxValue, "topReel", 3), null);
        Gear.TryEquip("topReel");
        // Even with 1000 XP and 1500 coins, the reel stays unaffordable once this rod-2 reel entry
        // is equipped.
        Assert.False(Gear.CanAffordGearUpgrade(GearType.reel));
    }

    [Fact]
    public void OnlyTheFirstCopyOfAnOwnedCustomizationIsNewAndClearingByTypeKeepsTheOthers()
    {
        Boot();
        AddGear("gearHatCap");
        AddGear("gearHatCap");
        AddGear("gearBoatCanoe");
        Gear.Add(GearFactory.CreateGear("gearCharacterHunter", int.MaxValue, "secondHunter"), null);
        // Two caps yield a single "gearHatCap" entry, and a second copy of the already-owned
        // Hunter is not listed as new at all.
        Assert.Equal(new[] { "gearHatCap", "gearBoatCanoe" }, Gear.GetNewCustomizables().Select(c => c.Id));

        // Clearing the `invalid` type changes nothing; clearing hats removes only the cap.
        Gear.ClearNewCustomizations(GearType.invalid);
        Gear.ClearNewCustomizations(GearType.hat);
        Assert.Equal(new[] { "gearBoatCanoe" }, Gear.GetNewCustomizables().Select(c => c.Id));
    }

    [Fact]
    public void CashPurchasesNeedEnoughCashAndStorePurchasesNeedThePayment()
    {
        Boot();
        Give(LootDatabase.LOOT_CASH_ID, 19);
        // 19 cash does not cover this product: the cash stays the same and no metal box is given.
        PurchaseHelper.TryProductPurchase(Databases.ProductDB.GetConfig("productCustomize2"));
        Assert.Equal(19, Amount(LootDatabase.LOOT_CASH_ID));
        Assert.Equal(0, Amount(LootDatabase.LOOT_TACKLE_BOX_METAL_ID));

        ProductConfig cashPack = Databases.ProductDB.GetConfig("productCashPack");
        // A store product fails while the store has not been set to allow its purchase.
        PurchaseHelper.TryProductPurchase(cashPack);
        Assert.Equal(19, Amount(LootDatabase.LOOT_CASH_ID));

        StoreService.AllowPurchase("cashpack100");
        // Once `cashpack100` is allowed, the store purchase goes through, adds 100 cash and is
        // recorded once.
        PurchaseHelper.TryProductPurchase(cashPack);
        Assert.Equal(119, Amount(LootDatabase.LOOT_CASH_ID));
        Assert.Equal(new[] { "cashpack100" }, StoreService.Purchased);
    }

    [Fact]
    public void TheShopProfileKeepsNonConsumablesOffersAndSeenProductsAcrossASave()
    {
        Boot();
        // A product built in place for the test, using the cash pack's reward under a separate
        // store id.
        ProductConfig noAds = new ProductConfig { Id = "productNoAds", ShopId = "cash", RewardId = "rewardProductCashPack", IAPId = "noads" };
        StoreService.AllowPurchase("noads");
        PurchaseHelper.TryProductPurchase(noAds);
        StoreService.AllowPurchase("noads");
        // The second attempt, even though the store allows it, does not buy again: only one
        // purchase is recorded and the cash stays at 100. This is what the saved non-consumables
        // list later stands for.
        PurchaseHelper.TryProductPurchase(noAds);
        Assert.Equal(new[] { "noads" }, StoreService.Purchased);
        Assert.Equal(100, Amount(LootDatabase.LOOT_CASH_ID));

        DateTime now = DateTime.UtcNow;
        SpecialOffer offer = new SpecialOffer(new SpecialOfferConfig { Id = "offerWeekend" }, new ScheduledEvent(now.AddHours(-1), now.AddHours(1)));
        Player.Current.Shop.AddSpecialOffer(offer);
        // Adding the same offer twice counts once, and an offer whose end is already past is not
        // counted as current.
        Player.Current.Shop.AddSpecialOffer(offer);
        Player.Current.Shop.AddSpecialOffer(new SpecialOffer(new SpecialOfferConfig { Id = "offerOver" }, new ScheduledEvent(now.AddHours(-2), now.AddHours(-1))));
        Assert.Equal(1, Player.Current.Shop.GetCurrentSpecialOffersCount());

        // Visiting the customize shop records the products shown there as seen; the save and
        // reload that follow must keep both this and the offer's impression.
        GameEvents.OnShopVisited("customize", false);
        Player.Current.Save();
        Player.LoadCurrent();

        PlayerShopProfile shop = Player.Current.Shop;
        Assert.True(shop.IsSpecialOfferActive("offerWeekend"));
        Assert.Equal(1, shop.GetSpecialOfferProfile(offer.Config).ImpressionsCount);
        // Removing the offer as purchased deactivates it and raises its purchased count to 1.
        shop.RemovePurchasedSpecialOffer(offer);
        Assert.False(shop.IsSpecialOfferActive("offerWeekend"));
        Assert.Equal(1, shop.GetSpecialOfferProfile(offer.Config).PurchasedCount);

        Hashtable saved = shop.ToJsonData();
        // Checks the saved layout directly: a type tag plus the non-consumable purchases and the
        // ids of products seen.
        Assert.Equal(typeof(PlayerShopProfile).ToString(), saved["Type"]);
        Assert.Equal(new object[] { "noads" }, ((ArrayList)saved["_nonConsumablesPurchases"]).ToArray());
        Assert.Equal(new object[] { "productCustomize2", "productCustomize3" }, ((ArrayList)saved["_productIdsSeen"]).ToArray());
        StoreService.AllowPurchase("noads");
        // After the reload the profile still knows the non-consumable is owned, so an allowed
        // purchase is still not made a second time.
        PurchaseHelper.TryProductPurchase(noAds);
        Assert.Single(StoreService.Purchased);
    }
}
