/*
 * Tests the player's fish book, its collection rewards, the museums and the fish details popup by
 * driving the game through its own message bus and UI prefabs. Catch and Bite send the same
 * messages the game sends, BootWith writes a save hashtable to PlayerPrefs before booting, and the
 * prefab helpers find named children to read texts, active flags and button state. After every
 * action the tests run EngineLoop for a fixed number of frames so popups and menus settle before
 * anything is asserted. Museum timers are seeded as start times relative to now, so their
 * expectations allow a few seconds of drift.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The fish book, its rewards, the museums and the fish details.
public class FishBookTests : GameTest
{
    private static FishConfig Fish(string id) => Databases.FishDB.GetFishConfig(id);
    private static LocationConfig Place(string id) => Databases.LocationDB.GetLocationConfig(id);
    /// <summary>
    /// Reads the live amount, so tests capture it before an action and assert on the difference.
    /// </summary>
    private static int Coins() => Player.Current.Loot.Get(LootDatabase.LOOT_COIN_ID).Amount;
    private static WorldConfig World0 => Databases.WorldDB.GetWorldConfig("world0");
    private static LocationConfig Pond => Place("locationPond");
    /// <summary>
    /// Found through the perch; the claim tests show this collection holds perch, trout, pike and
    /// bass.
    /// </summary>
    private static FishBookConfig Regular0 => Databases.FishBookDB.GetFishBookConfigForFish(Fish("fishPerch"));
    private static PlayerFishBookProfile Book => Player.Current.FishBook;

    // What the game sends on a catch (the fish is the target) and a bite (the sender).
    private static FishProfile Catch(string id, float factor) { FishProfile fp = FishFactory.CreateFishProfile(Fish(id), factor); Message.Send(new MessageCatchedEntity(null, FishFactory.CreateFish(fp))); return fp; }
    /// <summary>
    /// The bite's profile is thrown away because only the encounter it records is checked.
    /// </summary>
    private static void Bite(string id, float factor) { Message.Send(new MessageFishBite(FishFactory.CreateFish(FishFactory.CreateFishProfile(Fish(id), factor)), null)); }

    // The object a prefab field made, the one nearest to root.
    private static T Child<T>(Component root, string name) where T : Component
    {
        // Several prefabs can reuse a field name, so ordering by the number of ancestor transforms
        // picks the shallowest match. Inactive objects are included so hidden flags can be read,
        // and First throws when the name is absent, which fails the test.
        return root.GetComponentsInChildren<T>(true).Where(c => c.name == name).OrderBy(c => c.GetComponentsInParent<Transform>(true).Length).First();
    }

    private static string Text(Component root, string name) => Child<TMPro.TextMeshProUGUI>(root, name).text;
    /// <summary>
    /// activeSelf ignores the parents, so a flag shown under a hidden panel still reads as active.
    /// </summary>
    private static bool Active(Component root, string name) => Child<Transform>(root, name).gameObject.activeSelf;
    private static bool On(Component root, string name) => Child<Button>(root, name).interactable;
    /// <summary>
    /// One frame after the click lets its listeners finish before the caller asserts.
    /// </summary>
    private static void Tap(Component root, string name) { Child<Button>(root, name).OnPointerClick(null); EngineLoop.Run(1); }
    /// <summary>
    /// Immediate priority puts the popup on top at once, and two frames let it build its content.
    /// </summary>
    private static Popup Show(Popup popup) { PopupManager.Instance.Push(popup, PopupPriority.immediate); EngineLoop.Run(2); return popup; }
    /// <summary>
    /// Counts inactive components too, so a popup that is stacked but hidden still counts.
    /// </summary>
    private static int Count<T>() where T : Component { return EngineLoop.Roots.Sum(r => r.GetComponentsInChildren<T>(true).Length); }
    /// <summary>
    /// Only active components are searched; null comes back when nothing of that type is shown.
    /// </summary>
    private static T Shown<T>() where T : Component { return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault(); }
    /// <summary>
    /// Ids are sorted, so the comparison does not depend on the order the book returns.
    /// </summary>
    private static string Ids(IEnumerable<FishProfile> l) => string.Join(",", l.Select(f => f.Config.Id).OrderBy(i => i));

    /// <summary>
    /// Takes flat pairs: ("fishPerch", 0.5f, "fishPike", 0.3f) gives two tables with FishId and
    /// Factor; a trailing odd element is dropped by the integer division.
    /// </summary>
    private static ArrayList Fishes(params object[] idFactor) => new ArrayList(Enumerable.Range(0, idFactor.Length / 2).Select(i => new Hashtable { { "FishId", idFactor[2 * i] }, { "Factor", idFactor[2 * i + 1] } }).ToArray());
    private static Hashtable BookOf(params object[] idFactor) => new Hashtable { { "Book", Fishes(idFactor) } };
    /// <summary>
    /// StartTime is now minus startedSecondsAgo as a UTC file time; with the 600 s duration, 3600 s
    /// ago is long past full and 596 s ago leaves 4 s.
    /// </summary>
    private static Hashtable Museum(string worldId, double startedSecondsAgo) => new Hashtable { { "WorldId", worldId }, { "Timer", new Hashtable { { "StartTime", DateTime.UtcNow.AddSeconds(-startedSecondsAgo).ToFileTimeUtc() }, { "Duration", 600f } } } };

    // Boots on a save of this fish book, these museums (600 s timers) and unlocked locations.
    private void BootWith(Hashtable book, ArrayList museums = null, params string[] locations)
    {
        // Only the sections passed in are written to the save.
        Hashtable data = new Hashtable { { "FishBook", book } };
        if (museums != null) data["Museums"] = new Hashtable { { "Museums", museums } };
        if (locations.Length > 0) data["Progress"] = new Hashtable { { "Locations", new ArrayList(locations) } };
        // The save must be in PlayerPrefs before Boot reads it.
        PlayerPrefs.SetString("Player", data.toJson());
        Boot();
    }

    private static ContentMuseums OpenMuseums() { MenuManager.Instance.Push(MenuContent.Create(ContentMuseums.Create())); EngineLoop.Run(2); return Shown<ContentMuseums>(); }
    /// <summary>
    /// Pausing and unpausing acts as the app going to the background and back; ten frames give the
    /// resume checks time to push their popups.
    /// </summary>
    private static void Resume() { EngineLoop.Pause(true); EngineLoop.Pause(false); EngineLoop.Run(10); }

    // A catch keeps the better specimen, marks the first one new; a bite records an encounter.
    [Fact]
    public void CatchKeepsTheBestSpecimenAndABiteRecordsAnEncounter()
    {
        Boot();
        FishProfile first = Catch("fishPerch", 0.5f);
        Assert.True(Book.IsNewFish(first));
        // A worse specimen of a fish already held is not kept.
        Catch("fishPerch", 0.3f);
        Assert.Same(first, Book.GetFishProfile("fishPerch"));
        FishProfile better = Catch("fishPerch", 0.9f);
        Assert.Same(better, Book.GetFishProfile("fishPerch"));
        // Only the first catch of a species counts as new, even when a later one replaces it.
        Assert.False(Book.IsNewFish(better));

        Bite("fishPike", 0.4f);
        // From these tests, factor 0.1 rates D, 0.3 C, 0.4 and 0.5 B, 0.7 A and 0.9 S.
        Assert.Equal(Rating.B, Book.GetFishEncounter("fishPike").GetRating());
    }

    /// <summary>
    /// Location and world lists, world rating, fisher scores and reward count are all derived from
    /// the one book.
    /// </summary>
    [Fact]
    public void ListsRatingsScoresAndRewardCountFollowTheBook()
    {
        Boot();
        Catch("fishPerch", 0.9f); // S, pond and river
        Catch("fishBass", 0.1f); // D, pond and river
        Catch("fishGoldenKoi", 0.5f); // B, special
        Catch("fishSardine", 0.5f); // B, world1

        Assert.Equal("fishBass,fishPerch", Ids(Book.GetLocationRegularFishProfiles(Pond)));
        Assert.Equal("fishGoldenKoi", Ids(Book.GetLocationSpecialFishProfiles(Pond)));
        Assert.Equal("fishBass,fishPerch", Ids(Book.GetWorldRegularFishProfiles(World0)));
        Assert.Equal("fishGoldenKoi", Ids(Book.GetWorldSpecialFishProfiles(World0)));

        // The world's rating follows its weakest fish, here the D bass.
        Assert.Equal(Rating.D, Book.GetWorldRating(World0));
        // Each fish adds by its rating, S 5, B 3, D 1; the pond holds the perch, bass and golden
        // koi, so 5 + 1 + 3 = 9.
        Assert.Equal(5 + 1 + 3, Book.GetLocationFisherScore(Pond));
        // The river has the perch and bass but no golden koi, so 6.
        Assert.Equal(5 + 1, Book.GetLocationFisherScore(Place("locationRiver")));
        Assert.Equal(5 + 1 + 3, Book.GetWorldFisherScore(World0)); // perch counts once
        // The sardine belongs to world1 and adds its B 3 only to the total, 9 + 3 = 12.
        Assert.Equal(5 + 1 + 3 + 3, Book.GetTotalFisherScore());

        // No reward yet, since the regular collection still lacks the trout and pike.
        Assert.Equal(0, Book.GetAvailableRewardCount());
        Catch("fishTrout", 0.5f);
        Catch("fishPike", 0.5f); // the regular collection is complete
        Assert.Equal(1, Book.GetAvailableRewardCount());
    }

    // A saved fish with an unknown id is dropped; the rest survives a save and a load.
    [Fact]
    public void SavedFishWithAnUnknownIdIsDroppedAndTheRestIsKept()
    {
        Hashtable book = BookOf("fishPerch", 0.5f, "fishNope", 0.9f);
        book["Encounters"] = Fishes("fishPike", 0.3f);
        // A reward already claimed at C is saved for the regular collection of world0.
        book["Rewards"] = new ArrayList { new Hashtable { { "FishBookId", "fishbookWorld0Regular" }, { "Rating", "C" } } };
        BootWith(book);

        // The first pass checks the boot load, the second the result of saving and loading again,
        // so the unknown fish must stay out of what is written back.
        for (int pass = 0; pass < 2; pass++)
        {
            Assert.Equal("fishPerch", Ids(Book.GetFishProfiles()));
            Assert.Equal(Rating.C, Book.GetFishEncounter("fishPike").GetRating());
            Assert.Equal(Rating.C, Book.GetBestClaimedRewardRating("fishbookWorld0Regular"));
            Player.Current.Save();
            Assert.DoesNotContain("fishNope", PlayerPrefs.GetString("Player"));
            Player.LoadCurrent();
        }
    }

    // The catch that completes a collection shows it, new fish in its slot, in the popup that the played location
    // opens; it is claimed a rating at a time from there, and the popup then closes.
    [Fact]
    public void CompleteCollectionIsClaimedFromItsPopupUntilNothingIsLeft()
    {
        // Three of the four regular fish are already held at B, and the pond and river are
        // unlocked.
        BootWith(BookOf("fishPerch", 0.5f, "fishPike", 0.5f, "fishBass", 0.5f), null, "locationPond", "locationRiver");
        // Going fishing from the river's list makes the river the played location whose mission
        // popup comes up next.
        PopupFishList.Create(Place("locationRiver")).GetComponentInChildren<PopupFishList>().GoFish();
        EngineLoop.Run(3);
        Catch("fishTrout", 0.5f); // Regular0, all B
        EngineLoop.Run(2);
        // The mission popup's default action is what opens the collection popup.
        Shown<PopupLocationMission>().ExecuteDefaultAction();
        EngineLoop.Run(2);

        Popup popup = Shown<PopupFishbookCollection>().GetComponentInParent<Popup>();
        // All four fish of the completed collection show a rating.
        Assert.Equal(4, popup.GetComponentsInChildren<WidgetFish>().Count(f => Active(f, "_rating")));
        Assert.True(On(popup, "_claimButton"));

        int coins = Coins();
        // The first claim is the D reward, 200 coins.
        Tap(popup, "_claimButton");
        Assert.Equal(Rating.D, Book.GetBestClaimedRewardRating(Regular0.Id));
        Assert.Equal(coins + 200, Coins());
        // The popup stays while a better rating can still be claimed.
        Assert.True(PopupManager.Instance.HasPopupStacked<PopupFishbookCollection>());
        Tap(popup, "_claimButton");
        // The C reward adds 400 more, 600 over the starting amount.
        Assert.Equal(coins + 600, Coins());

        int cash = Player.Current.Loot.Get(LootDatabase.LOOT_CASH_ID).Amount;
        // The B reward pays 10 cash; since every fish is B, nothing remains and the popup closes.
        Tap(popup, "_claimButton");
        Assert.Equal(Rating.B, Book.GetBestClaimedRewardRating(Regular0.Id));
        Assert.Equal(cash + 10, Player.Current.Loot.Get(LootDatabase.LOOT_CASH_ID).Amount);
        Assert.False(PopupManager.Instance.HasPopupStacked<PopupFishbookCollection>());
        Assert.Equal(0, Book.GetAvailableRewardCount());
    }

    // A claim on an incomplete collection; the weakest fish sets the reach.
    [Fact]
    public void ClaimNeedsACompleteCollectionWhoseWeakestFishBeatsTheBestClaim()
    {
        Boot();
        foreach (string id in new[] { "fishPerch", "fishTrout", "fishPike" }) Catch(id, 0.9f); // S, no bass
        // Without the bass the collection is incomplete, so the claim button is disabled.
        Popup popup = Show(PopupFishbookCollection.Create(new MuseumCollection(Regular0)));
        Assert.False(On(popup, "_claimButton"));
        int coins = Coins();
        // Calling Claim directly on the widget still grants nothing.
        popup.GetComponentInChildren<WidgetMuseumCollection>().Claim();
        Assert.Equal(Rating.None, Book.GetBestClaimedRewardRating(Regular0.Id));
        Assert.Equal(coins, Coins());
        popup.Close();

        Catch("fishBass", 0.1f); // D: complete, and only as good as D
        MuseumCollection collection = new MuseumCollection(Regular0);
        // The second try is a no-op: with the bass at D, D is the highest rating reachable.
        collection.TryClaimNextReward();
        collection.TryClaimNextReward();
        Assert.Equal(Rating.D, Book.GetBestClaimedRewardRating(Regular0.Id));
        Assert.False(collection.CanClaimNextReward());

        // The better bass replaces the D one, so the collection now reaches S.
        Catch("fishBass", 0.9f); // now every fish is S
        collection = new MuseumCollection(Regular0);
        // After D, only C, B, A and S remain, four claims; the fifth try does nothing.
        for (int i = 0; i < 5; i++) collection.TryClaimNextReward();
        Assert.Equal(Rating.S, Book.GetBestClaimedRewardRating(Regular0.Id));
        // Of the later claims only C pays coins, 400, on top of the earlier 200 for D.
        Assert.Equal(coins + 200 + 400, Coins());
    }

    // Full museums are collected into the player's coins and restart.
    [Fact]
    public void FullMuseumsAreCollectedIntoThePlayersCoinsAndRestart()
    {
        // Both museums started an hour ago, so both are full; the bay unlock is what gives world1
        // its museum.
        BootWith(BookOf("fishPerch", 0.5f, "fishPike", 0.5f, "fishGoldenKoi", 0.5f, "fishSardine", 0.5f),
            new ArrayList { Museum("world0", 3600), Museum("world1", 3600) }, "locationPond", "locationBay");
        PlayerMuseumsProfile museums = Player.Current.Museums;
        Assert.Equal(2, museums.GetFullMuseumCount());
        Assert.Equal(50 + 150 + 50, museums.GetCurrentLoot().Amount); // by rarity, none for the special fish

        ContentMuseums content = OpenMuseums();
        // The label shows the coin sprite, then current over maximum loot, 250/250.
        Assert.Contains(InlineSpriteHelper.GetTMProSprite(LootDatabase.LOOT_COIN_ID) + "250/250", Texts(content));
        Assert.True(On(content, "_btn"));

        int coins = Coins();
        // Collecting adds the loot to the coins and restarts each museum's timer.
        content.CollectAll();
        Assert.Equal(coins + 250, Coins());
        Assert.Equal(0, museums.GetFullMuseumCount());
        Assert.False(On(content, "_btn"));
        // world0's cap is 200 coins from the perch and pike; at 5.1 a minute that is 200 / 5.1 ×
        // 60 ≈ 2353 s, with 5 s of margin for time spent in the test.
        Assert.InRange(museums.GetMuseum(World0).GetRemainingTime(), 200 / 5.1f * 60 - 5, 200 / 5.1f * 60); // 200 coins at 5.1 a minute
    }

    // Collecting empty museums; a caught fish sets the cap and the rate.
    [Fact]
    public void EmptyMuseumsCollectNothingAndACatchSetsTheirCapAndRate()
    {
        Boot();
        PlayerMuseumsProfile museums = Player.Current.Museums;
        // A fresh boot with no save has only the world0 museum.
        Assert.Equal(1, museums.GetMuseumCount()); // world1 is still locked
        ContentMuseums content = OpenMuseums();
        Assert.False(On(content, "_btn"));
        // With no fish there is nothing to produce, so the timer label is hidden.
        Assert.False(Active(content, "_timerLabel"));
        int coins = Coins();
        content.CollectAll();
        Assert.Equal(coins, Coins());

        Catch("fishPerch", 0.5f);
        Catch("fishGoldenKoi", 0.5f);
        MuseumProfile museum = museums.GetMuseum(World0);
        // The perch alone sets the 50 coin cap; the special golden koi adds nothing.
        Assert.Equal(50, museum.GetMaxLoot().Amount);
        Assert.Equal(5.1f, museum.GetProductionRate(), 3);
        // Filling 50 coins at 5.1 a minute takes 50 / 5.1 × 60 ≈ 588 s.
        Assert.InRange(museum.GetRemainingTime(), 50 / 5.1f * 60 - 5, 50 / 5.1f * 60);

        Catch("fishSardine", 0.5f); // a fish of a museum world brings its museum
        Assert.Equal(2, museums.GetMuseumCount());
    }

    [Fact]
    public void MuseumRaisesFullWhenItsTimerRunsOut()
    {
        // Started 596 s ago with a 600 s duration, the museum has 4 s left.
        BootWith(BookOf("fishPerch", 0.5f), new ArrayList { Museum("world0", 596) });
        MuseumProfile full = null;
        // Kept in a variable so the same handler can be removed again.
        Action<MuseumProfile> onFull = m => full = m;
        GameEvents.MuseumFullEvent += onFull;
        // A frame before the timer ends raises nothing.
        EngineLoop.Run(1);
        Assert.Null(full);
        // Sleeping 4.5 s of real time passes the remaining 4 s, so the next frame sees the museum
        // full.
        Thread.Sleep(4500);
        EngineLoop.Run(1);
        // Removed before asserting, so a failing assert does not leave the handler on the event.
        GameEvents.MuseumFullEvent -= onFull;
        Assert.Same(Player.Current.Museums.GetMuseum(World0), full);
        Assert.True(full.IsFull());
    }

    // One museum: a 50 coins threshold. The popup comes at launch and once per resume, never stacked twice.
    [Fact]
    public void ClaimPopupComesOncePerResumeWhenLootPassesTheThreshold()
    {
        // One full museum holding the perch and pike has 50 + 150 = 200 coins, past the 50 coin
        // threshold, so launch shows the popup.
        BootWith(BookOf("fishPerch", 0.5f, "fishPike", 0.5f), new ArrayList { Museum("world0", 3600) });
        Assert.Equal(1, Count<PopupMuseumClaim>());
        // A resume while the popup is stacked does not add a second one.
        Resume();
        Assert.Equal(1, Count<PopupMuseumClaim>());
        // Dismissing without claiming leaves the loot, so the next resume brings the popup back.
        PopupManager.Instance.Pop();
        EngineLoop.Run(1);
        Assert.Equal(0, Count<PopupMuseumClaim>());

        Resume();
        int coins = Coins();
        // Claiming takes the whole 200 coins and closes the popup.
        Tap(Shown<PopupMuseumClaim>(), "_claimButton");
        Assert.Equal(coins + 200, Coins());
        Assert.Equal(0, Count<PopupMuseumClaim>());
        Resume(); // nothing left to claim
        Assert.Equal(0, Count<PopupMuseumClaim>());
    }

    // A fish is locked until caught; then its details show the best catch.
    [Fact]
    public void FishDetailsShowALockedFishUntilCaughtThenTheCatch()
    {
        Boot();
        // The pike has never been met: its image is black, the best value is "-", length and bait
        // read "???" and no rating shows.
        Popup p = Show(PopupFish.Create(Fish("fishPike")));
        WidgetCatch card = p.GetComponentInChildren<WidgetCatch>();
        Assert.Equal(Color.black, Child<RectTransform>(card, "_fishContainer").GetComponentInChildren<Image>(true).color);
        Assert.Equal("-", Text(p, "_bestValue"));
        Assert.Equal("???", Text(card, "_lengthText"));
        Assert.Equal("???", Text(card, "_bait"));
        Assert.False(Active(card, "_rating"));
        p.Close();

        // A bite records an encounter, which is enough to reveal the bait.
        Bite("fishPike", 0.4f);
        string bait = Text(Show(PopupFish.Create(Fish("fishPike"))).GetComponentInChildren<WidgetCatch>(), "_bait");
        Assert.NotEqual("???", bait);

        FishProfile fp = Catch("fishPike", 0.7f); // A
        p = Show(PopupFish.Create(fp));
        card = p.GetComponentInChildren<WidgetCatch>();
        // The card and the best value both use the same length formatting.
        string length = UnitUtil.GetFormattedLength(fp.GetLength());
        Assert.Equal(length, Text(card, "_lengthText"));
        Assert.Equal(length, Text(p, "_bestValue"));
        Assert.Equal("119", Text(card, "_value")); // 70 * 1.7
        Assert.Equal("60", Text(card, "_xpText"));
        Assert.Equal(InlineSpriteHelper.GetTMProSprite("A"), Text(Child<WidgetRating>(card, "_rating"), "_label"));
        // The bait stays as the bite revealed it.
        Assert.Equal(bait, Text(card, "_bait"));

        PopupFish details = (PopupFish)p.Content;
        // Both leaderboard buttons open the fish leaderboard popup, one with the friends widget
        // and one with the ranked widget.
        details.ShowLeaderboardFriends();
        Assert.NotNull(Shown<PopupLeaderboardFish>().GetComponentInChildren<WidgetLeaderboardFriends>());
        PopupManager.Instance.Pop();
        details.ShowLeaderboardRanked();
        Assert.NotNull(Shown<PopupLeaderboardFish>().GetComponentInChildren<WidgetLeaderboardRanked>());
    }

    // The location button: first location unlocked, no fish list open, not the location played.
    [Fact]
    public void LocationButtonShowsOnlyWhereTheFishCanBeLookedFor()
    {
        // An empty book with only the pond and river unlocked.
        BootWith(BookOf(), null, "locationPond", "locationRiver");
        // None of the sardine's locations are unlocked, so the button is hidden and asking for its
        // location opens nothing.
        Assert.False(Active(Show(PopupFish.Create(Fish("fishSardine"))), "_btnLocation"));
        Shown<PopupFish>().ShowFishLocation();
        Assert.Equal(0, Count<PopupFishList>());
        PopupManager.Instance.Pop();

        // The pike can be fished at an unlocked location, so its button shows and opens that
        // location's fish list.
        Popup pike = Show(PopupFish.Create(Fish("fishPike")));
        Assert.True(Active(pike, "_btnLocation"));
        pike.GetComponentInChildren<PopupFish>().ShowFishLocation();
        PopupFishList list = Shown<PopupFishList>();
        Assert.Contains("Quiet Pond", Texts(list.Popup));
        // While a fish list is open the button is hidden, and asking again does not open a second
        // list.
        Assert.False(Active(Show(PopupFish.Create(Fish("fishPike"))), "_btnLocation"));
        Shown<PopupFish>().ShowFishLocation();
        Assert.Equal(1, Count<PopupFishList>());

        list.GoFish(); // playing at the pond now
        for (int i = 0; i < 3; i++) PopupManager.Instance.Pop();
        // The pike's location is the one being played, so its button hides; the trout's button
        // still shows, as it leads elsewhere.
        Assert.False(Active(Show(PopupFish.Create(Fish("fishPike"))), "_btnLocation"));
        Assert.True(Active(Show(PopupFish.Create(Fish("fishTrout"))), "_btnLocation"));
    }
}
