/*
 * UI tests that drive the shop, customization, quests and boat screens through their widget
 * methods and check the loot, gear and texts shown. Top<T> runs three frames before searching the
 * top menu, so a screen opened just before is built by the time it is read. Shown reads the texts
 * of the popup on top, and gives none when no popup is up.
 */
using System.Collections;
using System.Linq;
using Store;
using UnityEngine;
using Xunit;

public class ScreenWorkTests : GameTest
{
    private static int Amount(string lootId) { return Player.Current.Loot.Get(lootId).Amount; }

    private static void Give(string lootId, int amount) { Player.Current.Loot.Add(new Inventory(lootId, amount), null); }

    private static ContentWorlds Worlds() { return MenuManager.Instance.Top.GetComponentInChildren<ContentWorlds>(); }

    private static T Top<T>() where T : Component
    {
        EngineLoop.Run(3);
        return MenuManager.Instance.Top.GetComponentInChildren<T>();
    }

    // The texts of the popup shown above the menus, or none.
    private static string[] Shown()
    {
        Popup popup = EngineLoop.Roots.SelectMany(go => go.GetComponentsInChildren<Popup>()).FirstOrDefault();
        return popup == null ? new string[0] : Texts(popup);
    }

    [Fact]
    public void TheShopListsTheCoinAndCashPacksAndSellsThem()
    {
        Boot();
        Worlds().ShowShop();
        // The shop is expected to list exactly the coin pack and then the cash pack.
        WidgetCustomizeShopItem[] cards = Top<ContentShop>().GetComponentsInChildren<WidgetCustomizeShopItem>();
        Assert.Equal(new[] { "Bag of Coins", "Pile of Cash" }, cards.Select(c => Texts(c)[0]));

        // The 10 cash pay for both packs to the last unit and give 1000 coins. The empty Purchased
        // list shows nothing went through the store service.
        Give(LootDatabase.LOOT_CASH_ID, 10);
        cards[0].PurchaseWithCash();
        cards[1].PurchaseWithCash();
        Assert.Equal(1000, Amount(LootDatabase.LOOT_COIN_ID));
        Assert.Equal(0, Amount(LootDatabase.LOOT_CASH_ID));
        Assert.Empty(StoreService.Purchased);
    }

    [Fact]
    public void ABoughtTackleBoxIsOpenedAndShowsTheCustomizationItGave()
    {
        Boot();
        // The 500 coins are given first, and then the first item of the hats shop is bought.
        Give(LootDatabase.LOOT_COIN_ID, 500);
        Worlds().ShowPlayer();
        Top<ContentPlayer>().ShowCustomizations();
        ContentCustomize customize = Top<ContentCustomize>();
        customize.SelectTab(ContentCustomize._hatsTabId);
        customize.GoToShop();
        Top<ContentCustomizeShop>().GetComponentsInChildren<WidgetCustomizeShopItem>()[0].PurchaseWithCash();
        EngineLoop.Run(3);

        // The tackle box is opened on purchase (its count is 0) and gives exactly one new
        // customization. The popup shows the box's name, then that customization's title.
        Assert.Equal(0, Amount(LootDatabase.LOOT_TACKLE_BOX_PLASTIC_ID));
        GearConfig given = Player.Current.Gear.GetNewCustomizables().Single();
        Assert.Equal(new[] { "Plastic Tackle Box", given.GetTitle().ToString() }, Shown().Take(2));

        // Back from the shop, the screen shows what reopening it shows, and the new marker stays until it closes.
        PopupManager.Instance.Pop();
        MenuManager.Instance.Top.Close();
        string[] back = Texts(Top<ContentCustomize>());
        Assert.Contains(given.GetTitle().ToString(), back);
        // After coming back from the shop, the new marker is still there. Closing the customize
        // screen clears it, and reopening the hats tab shows the same texts as before.
        Assert.Equal(given.Id, Player.Current.Gear.GetNewCustomizables().Single().Id);
        MenuManager.Instance.Top.Close();
        Assert.Empty(Player.Current.Gear.GetNewCustomizables());
        Top<ContentPlayer>().ShowCustomizations();
        Top<ContentCustomize>().SelectTab(ContentCustomize._hatsTabId);
        Assert.Equal(back, Texts(Top<ContentCustomize>()));
    }

    [Fact]
    public void ACompletedAchievementIsClaimedFromTheQuestsScreen()
    {
        // A save with achievementCatch10 completed makes the quests screen read 1/5 and one to
        // claim. Claiming gives 300 coins and hides the claimable marker.
        PlayerPrefs.SetString("Player", new Hashtable { { "Achievements", new Hashtable { { "Completed", new ArrayList { "achievementCatch10" } } } } }.toJson());
        Boot();
        Worlds().ShowQuests();
        ContentAchievements achievements = Top<ContentAchievements>();
        Assert.Equal(new[] { "1/5", "1 to claim" }, Texts(achievements));

        achievements.Claim();
        Assert.Equal(300, Amount(LootDatabase.LOOT_COIN_ID));
        Assert.False(achievements.transform.Find("_claimable").gameObject.activeSelf);
    }

    [Fact]
    public void TheBoatsTabShowsTheBoatsAndLeavingItClearsTheirMarkers()
    {
        Boot();
        // A redeemed canoe is listed after the raft. Leaving the boats tab clears its new marker.
        new GearReward(Databases.GearDB.GetGearConfig("gearBoatCanoe"), 1, null, null).Redeem();
        Worlds().ShowPlayer();
        Top<ContentPlayer>().ShowCustomizations();
        ContentCustomize customize = Top<ContentCustomize>();

        customize.SelectTab(ContentCustomize._boatsTabId);
        Assert.Equal(new[] { "Raft", "Canoe" }, customize.GetComponentsInChildren<WidgetGear>().Select(w => Texts(w)[0]));
        customize.SelectTab(ContentCustomize._hatsTabId);
        Assert.Empty(Player.Current.Gear.GetNewCustomizables());
    }
}
