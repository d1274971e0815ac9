/*
 * Tests of rewards: how the reward database reads its rows, how the factory builds fix, list and
 * table rewards from them, and what redeeming gives the player and shows on screen. Each test
 * boots the game, then drives it through reward ids, game events and engine frames, and reads the
 * result back from the player's loot and gear and from the popup on top. Some tests add MyTable's
 * rows after the boot, so the database then holds the game's rows and these together. The helpers
 * find and close popups between those steps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The amounts asserted are counted from the Boot at the top of each fact; for example, redeeming
/// the 100-coin star reward right after it reads back exactly 100.
/// </summary>
public class RewardTests : GameTest
{
    // Rows of my own, parsed into the game's reward database after the boot.
    private static readonly string MyTable = ("Id\tType\tData\n"
        + "rCoin\tfix\t{'Type': 'loot', 'Id': 'lootCoin', 'Amount': 1}\n"
        + "rCash\tfix\t{'Type': 'loot', 'Id': 'lootCash', 'Amount': 1}\n"
        + "rXP\tfix\t{'Type': 'loot', 'Id': 'lootXP', 'Amount': 1}\n"
        + "rTable\ttable\t[{'Id': 'rCoin', 'Weight': 3}, {'Id': 'rCash', 'Weight': 1}, {'Id': 'rXP', 'Weight': 0}, {'Id': 'rMissing', 'Weight': 4}]\n"
        + "rEmpty\ttable\t[{'Id': 'rMissing', 'Weight': 4}]\n"
        + "rList\tlist\t['rCoin', 'rMissing', 'rCash']\n"
        + "rBogus\tbogus\t{'Type': 'loot', 'Id': 'lootCoin', 'Amount': 9}\n"
        + "rBadJson\tfix\t{'Type': 'loot', \n"
        + "rBadGear\tfix\t{'Type': 'gear', 'Id': 'gearNope'}\n"
        + "rBait\tfix\t{'Type': 'gear', 'Id': 'gearBaitWorld0Worm', 'Amount': 5}\n"
        + "rewardGearRod2\tfix\t{'Type': 'loot', 'Id': 'lootCoin', 'Amount': 7}\n"
        + "rDup\tfix\t{'Type': 'loot', 'Id': 'lootCoin', 'Amount': 1}\n"
        + "rDup\tfix\t{'Type': 'loot', 'Id': 'lootCoin', 'Amount': 2}\n").Replace('\'', '"');

    private static int Loot(string id)
    {
        return Player.Current.Loot.Get(id).Amount;
    }

    // The popup shown above the menus, or null.
    private static Popup Shown()
    {
        // Searches the children of every root object and takes the first popup found, so with
        // several popups up the result follows the order of the roots.
        return EngineLoop.Roots.SelectMany(go => go.GetComponentsInChildren<Popup>()).FirstOrDefault();
    }

    private static string[] ShownTexts()
    {
        // Gives an empty array rather than null when no popup is up, so Contains can still be used
        // on it.
        return Shown() == null ? new string[0] : Texts(Shown());
    }

    // Closes every shown popup, as the player's taps on close do.
    private static void CloseAll()
    {
        // Pops at most ten times, so a popup that keeps coming back cannot loop forever. The frame
        // run after each pop lets the popup leave before Shown() looks again.
        for (int i = 0; i < 10 && Shown() != null; i++)
        {
            AutoSingleton<PopupManager>.Instance.Pop();
            EngineLoop.Run(1);
        }
    }

    [Fact]
    public void RewardTableGivesItsRowsAndTheGearRewards()
    {
        Boot();
        RewardDatabase db = Databases.RewardDB;

        // These are the game's own rows: star coins are fix, the gold tackle box is a list over a
        // table, and a gear reward such as the canoe is fix. The worm bait's reward id is expected
        // to be invalid.
        Assert.Equal(RewardType.fix, db.GetRewardConfig("rewardStarCoins").Type);
        Assert.Equal(RewardType.list, db.GetRewardConfig("rewardLootTackleBoxGold").Type);
        Assert.Equal(RewardType.table, db.GetRewardConfig("rewardLootTackleBoxGoldTable").Type);
        RewardConfig canoe = db.GetRewardConfig("rewardGearBoatCanoe");
        Assert.Equal(RewardType.fix, canoe.Type);
        Assert.False(db.GetRewardConfig("rewardGearBaitWorld0Worm").IsValid());

        // Coins and canoe read as names. For rewardCustomizeRare, the expected title is the text
        // key itself, and so is the star coins' description.
        Assert.Equal("Coins", db.GetRewardConfig("rewardStarCoins").GetTitle().ToString());
        Assert.Equal("Canoe", canoe.GetTitle().ToString());
        Assert.Equal("txt_rewardCustomizeRareTitle", db.GetRewardConfig("rewardCustomizeRare").GetTitle().ToString());
        Assert.Equal("txt_rewardStarCoinsDescr", db.GetRewardConfig("rewardStarCoins").GetDescription().ToString());
        // The loot widget has a single text, and it ends with the amount of 100.
        Assert.EndsWith("100", Texts(db.GetRewardConfig("rewardStarCoins").GetVisual().GetComponent<WidgetLoot>()).Single());
        Assert.Contains("Canoe", Texts(canoe.GetVisual().GetComponent<WidgetGear>()));
        // A table has no compact view: its visual falls back to the default image.
        Assert.NotNull(db.GetRewardConfig("rewardCustomizeRare").GetVisual().GetComponent<Image>());
    }

    [Fact]
    public void AnUnknownRewardIdGivesTheInvalidConfigAndNoReward()
    {
        Boot();
        RewardConfig rc = Databases.RewardDB.GetRewardConfig("rewardNope");

        // An unknown id yields the invalid config rather than null. It can't be used in any world,
        // is never full, needs level 0 and still builds a visual, while the factory gives no
        // reward at all for it.
        Assert.False(rc.IsValid());
        Assert.Null(RewardFactory.Create("rewardNope"));
        Assert.False(rc.CanUse());
        Assert.False(rc.IsUsableInWorld("world0"));
        Assert.False(rc.IsFull());
        Assert.Equal(0, rc.GetLevelRequired());
        Assert.NotNull(rc.GetVisual());
    }

    [Fact]
    public void RedeemingGivesThePlayerTheLootAndTheGear()
    {
        Boot();

        // The 100 coins land in the player's loot, and Redeem returns the one reward it gave.
        List<IReward> coins = RewardFactory.Create("rewardStarCoins").Redeem();
        Assert.Equal(100, Loot("lootCoin"));
        Assert.IsType<LootReward>(coins.Single());

        RewardFactory.Create("rewardGearBoatCanoe").Redeem();
        // The canoe is expected with a charge of int.MaxValue, unlike the bait further on, whose
        // charge is the reward's amount.
        Assert.Equal(int.MaxValue, Player.Current.Gear.GetInventoryById("gearBoatCanoe").Single().Charge);

        // A tackle box: a list holding a table of customize rewards, each a table of gear.
        Gear added = null;
        // The handler keeps the last gear added, so after the redeem it holds what the box gave.
        // Redeem returns only that single gear reward.
        GameEvents.GearInventoryAddedEvent += (g, e) => added = g;
        GearReward gear = Assert.IsType<GearReward>(RewardFactory.Create("rewardLootTackleBoxGold").Redeem().Single());
        Assert.True(added.Config.IsCustomization());
        Assert.True(gear.CanUse());
        Assert.True(gear.IsUsableInWorld("world1"));
        Assert.False(gear.IsFull());
        Assert.Equal(0, gear.GetLevelRequired());
        Assert.Equal("One of these", RewardFactory.Create("rewardCustomizeRare").GetCaption().ToString());
    }

    [Fact]
    public void CustomizeRewardsOfferEachOfTheirRarityButTheTwoDefaultCharacters()
    {
        Boot();
        TableReward common = Assert.IsType<TableReward>(RewardFactory.Create("rewardCustomizeCommon"));

        // A default character is left out, so its odds are 0. The three common customizations left
        // share equal odds of 1/3, compared to 4 decimals.
        Assert.Equal(0f, common.GetOdds("rewardGearCharacterHunter"));
        // Raft, default hat and cap: the three common customizations left.
        Assert.Equal(1f / 3f, common.GetOdds("rewardGearHatCap"), 4);
    }

    [Fact]
    public void ATablePicksByWeightAndSkipsABadInnerId()
    {
        Boot();
        // The rows of MyTable are added on top of the booted database.
        Databases.RewardDB.ParseConfig(MyTable);
        TableReward table = Assert.IsType<TableReward>(RewardFactory.Create("rTable"));

        // rMissing is skipped together with its weight, so the total is 3 + 1 + 0 = 4: rCoin gets
        // 3/4 = 0.75, rCash 1/4 = 0.25, and rXP, with weight 0, is never picked. Had rMissing's 4
        // counted, rCoin would get 3/8.
        Assert.Equal(0.75f, table.GetOdds("rCoin"), 4);
        Assert.Equal(0.25f, table.GetOdds("rCash"), 4);
        Assert.Equal(0f, table.GetOdds("rNotInTable"));
        // Each redeem gives exactly one reward. Over 400 draws, rCoin is expected about 300 times,
        // and the range of 270 to 330 allows for the random spread.
        for (int i = 0; i < 400; i++)
        {
            Assert.Single(table.Redeem());
        }
        Assert.Equal(400, Loot("lootCoin") + Loot("lootCash"));
        Assert.InRange(Loot("lootCoin"), 270, 330);
        Assert.Equal(0, Loot("lootXP"));

        // Only the bad id: nothing to pick, nothing given.
        Assert.Empty(RewardFactory.Create("rEmpty").Redeem());
    }

    [Fact]
    public void BadRowsAreDroppedAndTableRowsOverrideTheGearRewards()
    {
        Boot();
        Databases.RewardDB.ParseConfig(MyTable);

        // rList names three ids and drops rMissing, leaving two rewards: one coin and one cash.
        // The extended view builds one child for each reward kept.
        Assert.Equal(2, RewardFactory.Create("rList").Redeem().Count);
        Assert.Equal(1, Loot("lootCash"));
        Assert.Equal(1, Loot("lootCoin"));
        Assert.Equal(2, RewardFactory.Create("rList").GetExtendedView().transform.childCount);

        // An unknown type makes the row's config invalid. The factory returns null for it, for
        // JSON that doesn't parse, and for a gear id the gear database lacks.
        Assert.Equal(RewardType.invalid, Databases.RewardDB.GetRewardConfig("rBogus").Type);
        Assert.Null(RewardFactory.Create("rBogus"));
        Assert.Null(RewardFactory.Create("rBadJson"));
        Assert.Null(RewardFactory.Create("rBadGear"));

        // The table's row beats the generated gear reward, and the last of two rows wins.
        Assert.IsType<LootReward>(RewardFactory.Create("rewardGearRod2"));
        // Of rDup's two rows, the second one, with amount 2, is kept.
        Assert.Equal(2, ((LootReward)RewardFactory.Create("rDup")).Inventory.Amount);
        // rewardGearRod1 has no row in MyTable, so it stays the generated fix gear reward.
        Assert.Equal(RewardType.fix, Databases.RewardDB.GetRewardConfig("rewardGearRod1").Type);

        // Consumable gear comes with the reward's amount as its charge.
        RewardFactory.Create("rBait").Redeem();
        // The worm the player starts with stays, so the new charge of 5 is looked for among all
        // worm gears.
        Assert.Contains(5, Player.Current.Gear.GetInventoryById("gearBaitWorld0Worm").Select(g => g.Charge));
    }

    [Fact]
    public void RedeemingIntoAFullInventoryKeepsItsCap()
    {
        Boot();
        Hashtable zap = new Hashtable { { "Type", "loot" }, { "Id", "lootPowerupZap" }, { "Amount", 3 } };

        // Two redeems of 3 would make 6, but the zap loot stops at its cap of 5.
        RewardFactory.CreateFixReward(zap, null).Redeem();
        RewardFactory.CreateFixReward(zap, null).Redeem();
        Assert.Equal(5, Loot("lootPowerupZap"));

        // The museum double from a video is a booster of at most one.
        GameEvents.OnVideoRewardClaimed(PlacementId.VideoMuseumClaim);
        // Two video claims still leave a single museum double.
        GameEvents.OnVideoRewardClaimed(PlacementId.VideoMuseumClaim);
        Assert.Equal(1, Loot("lootMuseumDouble"));
    }

    [Fact]
    public void LevelUpRedeemsTheLocationRewardAndShowsTheNewLevel()
    {
        Boot();
        bool dismissed = false;
        GameEvents.StarsPopupDismissedEvent += () => dismissed = true;

        // Three regular-fish stars at the pond is expected to be a level up. The pond's reward of
        // 5 cash is redeemed, and after two frames the popup shows the level, the star type and
        // the reward, in that order.
        GameEvents.OnStarCountChanged("locationPond", StarType.RegularFish, 3);
        EngineLoop.Run(2);

        Assert.Equal(5, Loot("lootCash"));
        PopupLevelUp popup = Assert.IsType<PopupLevelUp>(Shown());
        string[] texts = Texts(popup);
        Assert.Equal("3", texts[0]);
        Assert.EndsWith("All regular fish", texts[1]);
        Assert.EndsWith("5", texts[2]);

        // Closing the popup is what raises StarsPopupDismissedEvent.
        CloseAll();
        Assert.True(dismissed);
        Assert.Null(Shown());
    }

    [Fact]
    public void ALevelWithoutRewardStillShowsItsPopup()
    {
        Boot();
        // An unknown location gets no reward text, so the popup has two texts (level and star
        // type) instead of three.
        GameEvents.OnStarCountChanged("locationNope", StarType.Mission, 4);
        EngineLoop.Run(2);

        string[] texts = Texts(Assert.IsType<PopupLevelUp>(Shown()));
        Assert.Equal(2, texts.Length);
        Assert.Equal("4", texts[0]);
        Assert.EndsWith("All missions", texts[1]);
    }

    [Fact]
    public void BackendRewardsAreRedeemedAndOnlyTheLoudOnesShown()
    {
        Boot();
        // With true, the 5 cash are given and no popup is shown. With false, the same 5 are given
        // again (10 in all) and the gift popup is shown.
        BackendEvents.OnMessageRewardClaimed(RewardFactory.Create("rewardStarCash"), true);
        EngineLoop.Run(2);
        Assert.Equal(5, Loot("lootCash"));
        Assert.Null(Shown());

        BackendEvents.OnMessageRewardClaimed(RewardFactory.Create("rewardStarCash"), false);
        EngineLoop.Run(2);
        Assert.Equal(10, Loot("lootCash"));
        Assert.Equal("Gift received", ShownTexts()[0]);
    }

    [Fact]
    public void FishValueAndXPGoToThePlayerAndTheCoinDoublerDoublesTheCoins()
    {
        Boot();
        // The amounts below are what a perch built with 0.5 and 1 earns.
        FishProfile perch = new FishProfile(Databases.FishDB.GetFishConfig("fishPerch"), 0.5f, 1f, null);

        // Selling it gives 30 coins and 15 XP.
        GameEvents.OnFishSold(perch);
        Assert.Equal(30, Loot("lootCoin"));
        Assert.Equal(15, Loot("lootXP"));

        // While one coin doubler is held, the same sale adds 60 coins but still only 15 XP, making
        // 90 and 30.
        Player.Current.Loot.Add(new Inventory(LootDatabase.LOOT_COIN_DOUBLER_ID, 1), null);
        GameEvents.OnFishSold(perch);
        Assert.Equal(90, Loot("lootCoin"));
        Assert.Equal(30, Loot("lootXP"));

        // Aquarium sales pay the best price; the museum pays by rarity; both doubled.
        GameEvents.OnAquariumFishSold(perch, null);
        // The aquarium sale adds 80 coins (90 to 170) and the museum 100 more (to 270). Adding the
        // fish to the aquarium adds 30 XP.
        Assert.Equal(170, Loot("lootCoin"));
        GameEvents.OnFishSentToMuseum(perch);
        Assert.Equal(270, Loot("lootCoin"));
        GameEvents.OnFishAddedToAquarium(perch, null);
        Assert.Equal(60, Loot("lootXP"));
    }

    [Fact]
    public void GearRefillAddsChargeToTheSameGearAndSoldGearPaysHalfItsPrice()
    {
        Boot();
        // Refilling 5 charges costs 50 of the 1000 coins, leaving 950. The charge goes onto the
        // existing worm gear, not a new one.
        Player.Current.Loot.Add(new Inventory("lootCoin", 1000), null);
        Gear worm = Player.Current.Gear.GetInventoryById("gearBaitWorld0Worm").Single();

        Player.Current.Gear.Refill(worm, 5);
        Assert.Equal(5, worm.Charge);
        Assert.Single(Player.Current.Gear.GetInventoryById("gearBaitWorld0Worm"));
        Assert.Equal(950, Loot("lootCoin"));

        // Selling the canoe adds 400 coins (950 to 1350) and removes it from the inventory.
        RewardFactory.Create("rewardGearBoatCanoe").Redeem();
        Player.Current.Gear.Sell(Player.Current.Gear.GetInventoryById("gearBoatCanoe").Single());
        Assert.Equal(1350, Loot("lootCoin"));
        Assert.Empty(Player.Current.Gear.GetInventoryById("gearBoatCanoe"));
    }

    [Fact]
    public void LootIsLeftOutOfAchievementFishBookAndLootBoxPopups()
    {
        Boot();
        // Claiming the first achievement config gives 300 coins and shows no popup.
        Achievement achievement = new Achievement(Databases.AchievementDB.GetAchievementConfigs().First(), true, false);
        achievement.Claim();
        EngineLoop.Run(2);
        Assert.Equal(300, Loot("lootCoin"));
        Assert.Null(Shown());

        // A fish book reward of a loot box: opened, only what came out of it is shown.
        GameEvents.OnFishBookEntryRewardClaimed(Databases.FishBookDB.GetFishBookConfigsFromWorldId("world0").First(), Rating.A);
        EngineLoop.Run(2);
        // The metal tackle box isn't kept (its count is 0), and the popup shows the box's name
        // first.
        Assert.Equal(0, Loot(LootDatabase.LOOT_TACKLE_BOX_METAL_ID));
        Assert.Equal("Metal Tackle Box", ShownTexts()[0]);
        CloseAll();

        // Random rewards in table order: coins and cash are shown, a tackle box by what came out of it.
        Player.Current.Rewards.ClaimNextReward();
        // The first claim is expected to give 3 cash once the video claim follows and its popup
        // with "Surprise!" is closed. The second claim, with no video, gives a plastic tackle box
        // that is opened at once.
        GameEvents.OnVideoRewardClaimed(PlacementId.VideoRandomRewardClaim);
        EngineLoop.Run(2);
        Assert.Contains("Surprise!", ShownTexts());
        CloseAll();
        Assert.Equal(3, Loot("lootCash"));
        Player.Current.Rewards.ClaimNextReward();
        EngineLoop.Run(2);
        Assert.Equal(0, Loot(LootDatabase.LOOT_TACKLE_BOX_PLASTIC_ID));
        Assert.Equal("Plastic Tackle Box", ShownTexts()[0]);
    }

    [Fact]
    public void EachTournamentRewardIsRedeemedAndShownOnItsOwn()
    {
        Boot();
        Tournament tournament = TournamentFactory.Create(Databases.TournamentDB.GetTournamentConfigs().First());
        int redeemed = 0;
        // Counts each raise of TournamentRedeemedEvent.
        GameEvents.TournamentRedeemedEvent += (t, r) => redeemed++;

        // One of the two rewards is an empty ListReward, and it still raises the redeemed event,
        // so the count is 2. The tier-1 reward gives one gold medal, and after CloseAll no popup
        // is left.
        GameEvents.OnTournamentClaimed(tournament, new List<IReward> {
            RewardFactory.Create("rewardTournamentWeeklyRookieTier1"), new ListReward(new List<IReward>(), "", null) });
        EngineLoop.Run(2);

        Assert.Equal(2, redeemed);
        Assert.Equal(1, Loot(LootDatabase.LOOT_TOURNAMENT_GOLD_ID));
        Assert.Equal("Tournament reward", ShownTexts()[0]);
        CloseAll();
        Assert.Null(Shown());
    }

    [Fact]
    public void MuseumCollectionPaysTheSumOfTheMuseums()
    {
        Boot();
        MuseumProfile first = Player.Current.Museums.GetMuseums().First();
        MuseumProfile other = new MuseumProfile(Databases.WorldDB.GetWorldConfig("world1"));

        // The payout is the sum over both museums, 30 + 12 = 42 coins, even though the second
        // museum is built for world1 and isn't in the player's list.
        GameEvents.OnMuseumCollected(new Dictionary<MuseumProfile, Inventory> {
            { first, new Inventory("lootCoin", 30) }, { other, new Inventory("lootCoin", 12) } });
        Assert.Equal(42, Loot("lootCoin"));
    }
}
