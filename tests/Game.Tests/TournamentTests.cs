/*
 * Exercises tournaments end to end: hunt modes that score one fish by its length, schedule
 * windows, tiers and rewards, the medal bracket on the profile widget, ranked and custom entries,
 * score sync and pushes, expiry and claims, and the tournament screens. Static helpers wrap the
 * singletons (tournament manager, player saves, loot) and the backend server calls, so each test
 * reads as a short script. A relaunch is simulated through Launch with a device id and a saved
 * player string, so state passes between runs only through PlayerPrefs and the server.
 * EngineLoop.Run advances frames so that messages and UI refreshes land before each assertion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LocalNotifications;
using UnityEngine;
using ValnevexSdk;
using Xunit;

public class TournamentTests : GameTest
{
    /// <summary>
    /// Loot ids that the tests count or grant. Rookie is the weekly tournament that a freshly
    /// booted player holds, as the first assertion of TheOpenTournamentOfThePlayersBracketIsAdded
    /// shows.
    /// </summary>
    const string Gold = LootDatabase.LOOT_TOURNAMENT_GOLD_ID, Silver = LootDatabase.LOOT_TOURNAMENT_SILVER_ID,
        Bronze = LootDatabase.LOOT_TOURNAMENT_BRONZE_ID, Medal = LootDatabase.LOOT_TOURNAMENT_MEDAL_ID, Coin = LootDatabase.LOOT_COIN_ID, Rookie = "tournamentWeeklyRookie";

    static TournamentManager Manager => TournamentManager.Instance;
    static PlayerTournamentsProfile Saves => Player.Current.Tournaments;
    static Mode NewMode(string id) => ModeFactory.Create(Databases.ModeDB.GetModeConfig(id));
    /// <summary>
    /// Defaults to Rookie because every fresh boot has it as its only current tournament.
    /// </summary>
    static Tournament Current(string id = Rookie) => Saves.GetCurrentTournament(id);
    static int Loot(string id) => Player.Current.Loot.Get(id).Amount;
    static void Give(string id, int amount) => Player.Current.Loot.Add(new Inventory(id, amount), null);
    static FishConfig Fish(string id) => Databases.FishDB.GetFishConfig(id);
    /// <summary>
    /// The cast only holds for tournaments whose mode is a hunt, which is true of every tournament
    /// these tests pass in.
    /// </summary>
    static FishConfig Hunted(Tournament t) => ((ModeHunt)t.Mode).FishHunted;
    /// <summary>
    /// The ranked entry's board is the one that rivals post to, that refreshes read and that Posted
    /// queries.
    /// </summary>
    static string Board(Tournament t) => t.GetRankedEntry().GetLeaderboardId(t);
    static string Rid() => BackendManager.Instance.Credentials.Rid;
    /// <summary>
    /// Reads back the id that Launch writes, so Launch(Device(), Saved()) restarts the same phone
    /// with its own save.
    /// </summary>
    static string Device() => PlayerPrefs.GetString("BackendDeviceId");
    /// <summary>
    /// Single throws unless this player's row appears exactly once among the ranked scores
    /// returned, so a missing post fails the test here.
    /// </summary>
    static long Posted(Tournament t) => ValnevexServer.GetRankedScores(Rid(), Board(t), true, 10, 5, out _).Single(s => s.Rid == Rid()).Score;
    /// <summary>
    /// Each rival is a separate server account that posts straight to the tournament's board. Its
    /// language sets the text of any push it receives, as in the French title checked in
    /// ScoresSyncTheBeatenLeaderIsPushedAndTheEndNotified.
    /// </summary>
    static ServerAccount Rival(Tournament t, string phone, long score, string lang = "english")
    {
        var r = ValnevexServer.Login(phone, lang); ValnevexServer.PostScore(r.Rid, Board(t), score, true); return r;
    }
    /// <summary>
    /// Grants exactly the 50 coins a ranked entry costs here; RankedDetails checks that the balance
    /// is 0 after entering.
    /// </summary>
    static void Enter(Tournament t) { Give(Coin, 50); Manager.EnterRankedTournament(t, null, null); }
    /// <summary>
    /// Passing true makes the search include inactive children, so hidden buttons can still be
    /// found and checked. First throws if no child has that name.
    /// </summary>
    static GameObject Child(Component root, string name) => root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    static bool Usable(GameObject b) => b.activeSelf && b.GetComponent<WidgetButton>().Button.interactable;

    static void Catch(FishConfig fish, float factor)
    {
        // A new entity is built for each call from the fish config and a size factor. The factor
        // alone sets the catch's length, so 0.5 always scores the same.
        Message.Send(new MessageCatchedEntity(null, new GameObject("fish").AddComponent<FishEntity>().Setup(new FishProfile(fish, factor, 1f, null))));
        // Three frames let the listening mode, the tournament and the server post handle the catch
        // before the test reads scores.
        EngineLoop.Run(3);
    }

    /// <summary>
    /// The window is set in absolute time from now. For example, Window(Rookie, -7, 3) began a week
    /// ago and ends three seconds from now, so a test can wait for it to expire.
    /// </summary>
    static Tournament Window(string id, double startDays, double endSeconds)
    {
        TournamentConfig c = Databases.TournamentDB.GetTournamentConfig(id);
        return new Tournament(c, NewMode(c.ModeId), new ScheduledEvent(DateTime.UtcNow.AddDays(startDays), DateTime.UtcNow.AddSeconds(endSeconds)));
    }

    // A later start on a phone.
    void Launch(string device, string save)
    {
        // The loop is reset before the prefs change, so the coming Boot starts again on the new
        // device id and save.
        EngineLoop.Reset();
        PlayerPrefs.SetString("BackendDeviceId", device);
        // A null save leaves the stored Player string as it is.
        if (save != null) PlayerPrefs.SetString("Player", save);
        Boot();
    }

    /// <summary>
    /// Writes the current player to PlayerPrefs and returns that string, ready to hand to a later
    /// Launch.
    /// </summary>
    static string Saved() { Player.Current.Save(); return PlayerPrefs.GetString("Player"); }

    static T Open<T>(T content) where T : ContentMenu
    {
        // Three frames let the pushed menu build its widgets; the same content is returned so its
        // children can be queried.
        MenuManager.Instance.Push(MenuContent.Create(content)); EngineLoop.Run(3); return content;
    }

    [Fact]
    public void HuntKeepsTheBestCatchOfItsFishAndScoresItsLength()
    {
        Boot();
        Mode mode = NewMode("modeHuntPond");
        mode.Register();
        // Only the best catch of the hunted fish counts: 0.5 then 0.2 keeps the 0.5 pike at "80
        // cm", and the perch is not the hunted fish, so it changes nothing.
        Catch(Fish("fishPike"), 0.5f);
        Catch(Fish("fishPike"), 0.2f);
        Catch(Fish("fishPerch"), 1f);
        Assert.Equal("80 cm", mode.GetFormattedScore());
        // The 0.9 pike beats the best catch, so the 80 cm score becomes the previous score
        // (80000000).
        Catch(Fish("fishPike"), 0.9f);
        mode.Unregister();
        // After Unregister the mode no longer hears catches, so this 1f pike leaves the score at
        // the 0.9 catch, shown as "1.12 m".
        Catch(Fish("fishPike"), 1f);

        Assert.Equal(80000000, mode.GetPreviousScore());
        Assert.Equal("1.12 m", mode.FormatScore(mode.GetAdjustedScore(mode.GetScore())));
        // A round trip through the JSON data keeps both the raw score and its formatting.
        Mode loaded = ModeFactory.Create(mode.ToJsonData());
        Assert.Equal(mode.GetScore(), loaded.GetScore());
        Assert.Equal("1.12 m", loaded.GetFormattedScore());
    }

    [Fact]
    public void HuntWithoutAFishPicksASeededNonEpicRegularFishOfItsLocation()
    {
        Boot();
        HashSet<string> picked = new HashSet<string>();
        // Thirty seeds are enough to reach every candidate, so the set of ids gathered is the full
        // pool the seeded pick can return for the river.
        for (int seed = 0; seed < 30; seed++)
        {
            Mode mode = NewMode("modeHuntRiver");
            mode.Seed = seed;
            picked.Add(((ModeHunt)mode).FishHunted.Id);
        }
        Assert.Equal(new[] { "fishPerch", "fishTrout" }, picked.OrderBy(id => id));
    }

    [Fact]
    public void AnUnknownModeIdGivesNoModeNorAShownOrSavedTournament()
    {
        Boot();
        // An unknown mode id gives null both from the mode config and from saved JSON.
        Assert.Null(NewMode("modeNope"));
        Assert.Null(ModeFactory.Create(new Hashtable { { "Id", "modeNope" } }));

        // A one-row tab-separated config creates a tournament whose mode is unknown. After the
        // cloud profile event the player holds it as current, yet the list shows only one card and
        // the save leaves it out.
        Databases.TournamentDB.ParseConfig("Enabled\tId\tModeId\tStartDate\tEndDate\tDuration\tRepeat\tTier1\n"
            + "1\ttournamentOdd\tmodeNope\t2026-01-05 00:00\t2099-12-28 00:00\t10080\t10080\t1\n");
        BackendEvents.OnCloudProfileLoaded(false);
        Assert.NotNull(Current("tournamentOdd"));
        Assert.Single(Open(ContentTournaments.Create()).GetComponentsInChildren<WidgetTournament>());
        Assert.DoesNotContain("tournamentOdd", Saved());
    }

    static void AssertWindow(TournamentConfig c, DateTime now, int start, int from, int to, bool next = false)
    {
        // Moves the start to start minutes from now, then checks the current window (or the next
        // one) in minutes from now.
        c.StartDate = now.AddMinutes(start);
        ScheduledEvent e = c.GetScheduledEvent(next);
        Assert.Equal(new[] { now.AddMinutes(from), now.AddMinutes(to) }, new[] { e.StartDate, e.EndDate });
    }

    [Fact]
    public void ScheduleGivesTheWindowOfStartDurationRepeatAndNoneAfterTheEnd()
    {
        DateTime now = DateTime.UtcNow;
        // The config runs from 90 minutes ago until tomorrow, with 60-minute windows repeating
        // every 120 minutes.
        TournamentConfig c = new TournamentConfig { Id = "t", StartDate = now.AddMinutes(-90), EndDate = now.AddDays(1), Duration = 60, Repeat = 120 };
        // A start 30 minutes ago puts now inside the first window, -30 to 30; asking for the next
        // window adds one repeat, giving 90 to 150.
        AssertWindow(c, now, -30, -30, 30);
        AssertWindow(c, now, -30, 90, 150, true);
        // A start 150 minutes ago gives windows -150 to -90 and -30 to 30, and the second one
        // holds now.
        AssertWindow(c, now, -150, -30, 30);
        // A start 90 minutes ago ends the first window 30 minutes ago, so the upcoming one, 30 to
        // 90, is returned. A future start at 60 returns its first window, 60 to 120.
        AssertWindow(c, now, -90, 30, 90);
        AssertWindow(c, now, 60, 60, 120);
        // With the start still 60 minutes ahead, an end date before that start, or one already
        // past, leaves no window.
        c.EndDate = now.AddMinutes(20);
        Assert.Null(c.GetScheduledEvent());
        c.EndDate = now.AddMinutes(-1);
        Assert.Null(c.GetScheduledEvent());
        c.EndDate = now.AddDays(1);
        // With no repeat, a start an hour ahead yields no window, while a start 30 minutes ago
        // gives the single window -30 to 30.
        c.Repeat = 0;
        Assert.Null(c.GetScheduledEvent());
        AssertWindow(c, now, -30, -30, 30);
        // A zero duration stretches the window from the start to the end date: 30 to 1440 minutes,
        // the one day left.
        c.Duration = 0;
        AssertWindow(c, now, 30, 30, 1440);
    }

    [Fact]
    public void TiersGiveEachPositionItsTierAndReward()
    {
        Boot();
        TournamentConfig c = Databases.TournamentDB.GetTournamentConfig(Rookie);
        // With 8 players, position 1 is tier 1, positions 2 to 4 are tier 2 and positions 5 to 8
        // are tier 3. Position 9 falls outside and gives an invalid tier, but with 9 players it is
        // tier 3.
        Assert.Equal(new[] { 1, 2, 2, 2, 3, 3, 3, 3 }, Enumerable.Range(1, 8).Select(p => c.GetTier(8, p).Tier));
        Assert.False(c.GetTier(8, 9).IsValid());
        Assert.Equal(3, c.GetTier(9, 9).Tier);
        // For 8 players, the second tier covers positions 2 to 4 and the third ends at position 8.
        Assert.Equal(new[] { 2, 4, 8 }, new[] { c.GetTierMinPosition(8, c.Tiers[1]), c.GetTierMaxPosition(8, c.Tiers[1]), c.GetTierMaxPosition(8, c.Tiers[2]) });

        TournamentEntry entry = new TournamentEntry(c, TournamentType.ranked, null, c.GetPrice());
        // Rewards for positions 1, 4 and 9 out of 8 pay one gold and one silver; the invalid ninth
        // pays nothing, so bronze stays at 0.
        foreach (int position in new[] { 1, 4, 9 }) entry.GetReward(8, position).Redeem();
        Assert.Equal(new[] { 1, 1, 0 }, new[] { Gold, Silver, Bronze }.Select(Loot));
    }

    [Fact]
    public void TheBracketFollowsWeightedMedalsOnTheProfileWidget()
    {
        Boot();
        // The widget is loaded from Resources and given two frames to fill its texts.
        WidgetTournamentProfile widget = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("WidgetTournamentProfile"))).GetComponent<WidgetTournamentProfile>();
        EngineLoop.Run(2);
        Assert.Equal(new[] { "Rank 1", "Rookie", "0/20" }, Texts(widget));
        foreach (string id in new[] { Gold, Silver, Bronze, Medal }) Give(id, 1);
        // One each of the four medals adds up to 19 of the 20 that Rank 2 needs, so the bar fills
        // 19/20 = 0.95.
        Assert.Equal(new[] { "Rank 1", "Rookie", "19/20" }, Texts(widget));
        Assert.Equal(0.95f, Child(widget, "_fill").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        // One more medal reaches 20, which moves the widget to Pro and shows progress toward 60.
        Give(Medal, 1);
        Assert.Equal(new[] { "Rank 2", "Pro", "20/60" }, Texts(widget));
        // Four golds push the total past 60 to Master, the last bracket: it shows no progress text
        // and a full bar.
        Give(Gold, 4);
        Assert.Equal(new[] { "Rank 3", "Master" }, Texts(widget));
        Assert.Equal(1f, Child(widget, "_fill").GetComponent<UnityEngine.UI.Image>().fillAmount);
    }

    [Fact]
    public void TheOpenTournamentOfThePlayersBracketIsAdded()
    {
        Boot();
        // A new player holds only Rookie, and its window is active and lasts exactly seven days.
        Assert.Equal(new[] { Rookie }, Saves.GetCurrentTournaments().Keys);
        ScheduledEvent e = Current().ScheduledEvent;
        Assert.True(e.IsActive() && e.EndDate - e.StartDate == TimeSpan.FromDays(7));
        // Pausing lets the game schedule its local notifications; with no entry, none announces
        // the end.
        EngineLoop.Pause(true);
        Assert.DoesNotContain(LocalNotificationCenter.Scheduled, n => n.Title.EndsWith("has ended"));

        // Two golds raise the bracket, so the relaunch adds the Pro weekly beside Rookie. The keys
        // are sorted because their order is not fixed.
        Give(Gold, 2);
        Launch(Device(), Saved());
        Assert.Equal(new[] { "tournamentWeeklyPro", Rookie }, Saves.GetCurrentTournaments().Keys.OrderBy(k => k));
    }

    [Fact]
    public void ACustomTournamentIsSentToFriendsWhoEnterIt()
    {
        // Phone B boots first to create its account, and its save is kept for the later relaunch
        // as B.
        Launch("phoneB", null);
        string saveB = Saved();
        ServerAccount b = ValnevexServer.FindAccount(Rid());
        Launch("phoneA", null);
        // A adds B by public id; the out parameter gives back A's server account. The friend list
        // is downloaded before creating, so the invite can reach B.
        ValnevexServer.AddFriend(Rid(), b.PublicId, out ServerAccount a);
        SocialManager.Instance.Friends.Download();
        EngineLoop.Run(2);
        Give(Coin, 50);
        // Creating costs the 50 coins just given, enters the creator at once and drops one
        // friendTournament message in B's inbox.
        Manager.CreateCustomTournament(Current(), null);
        TournamentEntry created = Current().GetCustomEntries().Single();
        Assert.True(created.IsEntered);
        Assert.Equal("friendTournament", b.Inbox.Single().Type);

        // Relaunching as B picks up the invite as a custom entry on the same leaderboard as the
        // one A created.
        Launch("phoneB", saveB);
        TournamentEntry received = Current().GetCustomEntries().Single();
        Assert.Equal(created.GetLeaderboardId(Current()), received.GetLeaderboardId(Current()));
        Assert.Equal(ValnevexServer.FindAccount(a.Friends[0]).Username, received.CustomName);
        Give(Coin, 50);
        // Entering the received entry takes all 50 coins.
        Manager.EnterCustomTournament(Current(), received.UID, null);
        Assert.True(Current().IsEnteredCustom(received.UID));
        Assert.Equal(0, Loot(Coin));
    }

    [Fact]
    public void ScoresSyncTheBeatenLeaderIsPushedAndTheEndNotified()
    {
        Boot();
        Tournament t = Current();
        Enter(t);
        // The rival sits at 90000000, above the 0.5 catch (80000000 in the hunt test), so that
        // catch sends no push.
        ServerAccount rival = Rival(t, "rival", 90000000, "french");

        Catch(Hunted(t), 0.5f);
        Assert.Empty(rival.Inbox);
        // The 0.9 catch beats the rival, so exactly one push reaches it, in its language.
        Catch(Hunted(t), 0.9f);
        ServerMessage push = rival.Inbox.Single();
        Assert.Equal(new[] { "tournamentScore", "Hebdo des débutants : record battu" }, new[] { push.Type, push.Title });
        // Improving again sends no second push, since the rival was already beaten.
        Catch(Hunted(t), 1f);
        Assert.Single(rival.Inbox);

        // A higher score posted straight to the server is pulled back into the mode by the
        // refresh.
        ValnevexServer.PostScore(Rid(), Board(t), 150000000, true);
        LeaderboardsManager.Instance.RefreshRankedLeaderboard(Board(t), true);
        EngineLoop.Run(2);
        Assert.Equal(150000000, t.Mode.GetScore());

        EngineLoop.Pause(true);
        // The end notification is scheduled for the window's end, within two seconds.
        ScheduledNotification ended = LocalNotificationCenter.Scheduled.Single(n => n.Title == "Rookie Weekly has ended");
        Assert.Equal("See your rank in Rookie Weekly.", ended.Message);
        Assert.InRange((ended.Date.ToUniversalTime() - t.ScheduledEvent.EndDate).TotalSeconds, -2, 2);

        // On a new device with the same save, the refreshed board still holds this player's
        // 150000000.
        Launch("newPhone", Saved());
        LeaderboardsManager.Instance.RefreshRankedLeaderboard(Board(t), true);
        EngineLoop.Run(3);
        Assert.Equal(150000000, Posted(t));
    }

    [Fact]
    public void AnEndedTournamentExpiresAndItsClaimPaysTheTierOnce()
    {
        Boot();
        Tournament ended = Window(Rookie, -7, 3);
        Saves.AddCurrentTournament(ended);
        Enter(ended);
        // Three rivals post 1000 to 1002, so the player's 80000000 ranks first of four, which is
        // tier 1 and pays one gold.
        for (int i = 0; i < 3; i++) Rival(ended, "rival" + i, 1000 + i);
        Catch(Hunted(ended), 0.5f);

        // After the relaunch, the save restores both the score and the caught pike.
        Launch(Device(), Saved());
        List<Tournament> expired = null;
        GameEvents.TournamentsExpiredEvent += list => expired = list;
        Tournament t = Current();
        Assert.Equal(80000000, t.Mode.GetScore());
        Assert.NotNull(((ModeHunt)t.Mode).GetFishCaught("fishPike"));
        LeaderboardsManager.Instance.RefreshRankedLeaderboard(Board(t), true);
        EngineLoop.Run(2);
        // Claiming before the window ends does nothing.
        Manager.ClaimTournamentReward(t);
        Assert.False(t.IsClaimed);

        while (!t.ScheduledEvent.IsExpired()) System.Threading.Thread.Sleep(50);
        // Once the window has expired, the frames move it to the past list, fire the expired event
        // with it alone and give a new, active Rookie.
        EngineLoop.Run(3);
        Assert.Same(t, expired.Single());
        Assert.Same(t, Manager.GetPastTournaments().Single());
        Assert.True(Current().ScheduledEvent.IsActive());

        ContentTournaments list = Open(ContentTournaments.Create("past"));
        // The past list marks the unclaimed tournament with its badge.
        Assert.True(Child(list.GetComponentInChildren<WidgetTournamentBadge>(), "_badge").activeSelf);
        ContentTournamentDetails screen = Open(ContentTournamentDetails.Create(t));
        GameObject claim = Child(screen, "_claimBtn");
        Assert.True(claim.activeSelf);
        // A custom entry whose board has not been fetched yet is added, and Redeem is tried while
        // it is still unfetched.
        TournamentEntry unfetched = new TournamentEntry(t.Config, TournamentType.custom, t.Mode, t.Config.GetPrice()).CreateEmptyCopy();
        t.AddCustomEntry(unfetched);
        screen.Redeem();
        LeaderboardsManager.Instance.RefreshRankedLeaderboard(unfetched.GetLeaderboardId(t), true);
        EngineLoop.Run(2);
        // Once that board is refreshed, the claim button is both shown and clickable.
        Assert.True(Usable(claim));
        // Redeem followed by a direct claim still pays only one gold, and the claim button then
        // hides.
        screen.Redeem();
        Manager.ClaimTournamentReward(t);
        EngineLoop.Run(2);
        Assert.Equal(1, Loot(Gold));
        Assert.False(claim.activeSelf);
    }

    [Fact]
    public void TheTournamentsScreenShowsCurrentAndPastCardsAndTheMedalsBoard()
    {
        Boot();
        // Two golds put the player in the Pro bracket when the relaunch happens.
        Give(Gold, 2);
        Launch(Device(), Saved());
        // Adding a Master tournament that ended a day ago and then removing it from the current
        // list places it among the past cards.
        Saves.AddCurrentTournament(Window("tournamentWeeklyMaster", -8, -86400));
        Saves.RemoveCurrentTournament("tournamentWeeklyMaster");

        ContentTournaments screen = Open(ContentTournaments.Create());
        string[] cards = Texts(Child(screen, "_current").transform);
        // The current cards name Rookie with its bracket and show Pro as locked behind a location.
        Assert.Contains("Rookie Weekly (Rookie)", cards);
        Assert.Contains("Pro Weekly <sprite=23> Unlock Rushing River to enter", cards);
        screen.SelectTab("past");
        Assert.Contains(Texts(Child(screen, "_past").transform), c => c.StartsWith("Master Weekly"));

        // The medals board opens as a popup.
        screen.ShowLeaderboard();
        EngineLoop.Run(2);
        Assert.True(PopupManager.Instance.HasPopupStacked<PopupLeaderboardTournament>());
    }

    [Fact]
    public void RankedDetailsEnterForThePriceThenOfferPlayAndCountEntries()
    {
        Boot();
        Tournament t = Current();
        ContentTournamentDetails screen = Open(ContentTournamentDetails.Create(t));
        WidgetTournamentDetailsRanked ranked = screen.GetComponentInChildren<WidgetTournamentDetailsRanked>();
        GameObject enter = Child(ranked, "_btnEnter");
        // Entering with no coins takes nothing: the enter button stays usable and the tournament
        // stays unentered.
        ranked.Enter();
        EngineLoop.Run(2);
        Assert.True(Usable(enter));
        Assert.False(t.IsEntered);

        Give(Coin, 50);
        // A rival with score 5 makes a second entry that the player's catch will top.
        Rival(t, "rival", 5);
        ranked.Enter();
        Assert.Equal(0, Loot(Coin));
        Catch(Hunted(t), 0.5f);
        // The first four board texts are the rank icon with the position, the name, the score and
        // the position again.
        Assert.Equal(new[] { "<sprite=31>1", "You", "80 cm", "1." }, Texts(Child(ranked, "_leaderboard").transform).Take(4));
        Assert.False(enter.activeSelf);
        Assert.True(Child(ranked, "_btnPlay").activeSelf);
        // The count includes both the player and the rival.
        Assert.Equal(new[] { "2 entries" }, Texts(Child(ranked, "_nbEntriesTxt").transform));
    }

    [Fact]
    public void TheCustomTabListsCreatesAndEntersEntries()
    {
        Boot();
        Tournament t = Current();
        // An empty copy of a custom entry, named Ann, stands in for an entry received from a
        // friend.
        TournamentEntry anns = new TournamentEntry(t.Config, TournamentType.custom, t.Mode, t.Config.GetPrice()).CreateEmptyCopy();
        anns.CustomName = "Ann";
        t.AddCustomEntry(anns);
        ContentTournamentDetails screen = Open(ContentTournamentDetails.Create(t));
        screen.SelectTab("custom");
        WidgetTournamentCustom custom = screen.GetComponentInChildren<WidgetTournamentCustom>();

        WidgetTournamentEntry card = custom.GetComponentInChildren<WidgetTournamentEntry>();
        Assert.Contains("Rookie Weekly \"Ann\"", Texts(card));
        card.ShowDetails();
        WidgetTournamentDetailsCustom details = custom.GetComponentInChildren<WidgetTournamentDetailsCustom>();
        Give(Coin, 50);
        // Entering Ann's entry with enough coins marks it entered and hides its enter button.
        details.Enter();
        Assert.True(t.IsEnteredCustom(anns.UID));
        Assert.False(Child(details, "_btnEnter").activeSelf);

        custom.Back();
        GameObject create = Child(custom, "_btnCreate");
        // Creating with no coins does nothing and leaves the button usable.
        custom.Create();
        EngineLoop.Run(2);
        Assert.True(Usable(create));
        Give(Coin, 50);
        // A paid create adds the player's own entry; back on the list the create button is hidden
        // and both cards show.
        custom.Create();
        Assert.True(t.HasUserCreatedTournament());
        custom.Back();
        Assert.False(create.activeSelf);
        Assert.Equal(2, custom.GetComponentsInChildren<WidgetTournamentEntry>().Length);

        // The details panel is built whole: its board shows the entered player's catch, its tiers and its price.
        Catch(Hunted(t), 0.5f);
        // The card picked is the player's own entry, the one the catch above scored in.
        custom.GetComponentsInChildren<WidgetTournamentEntry>().First(e => Texts(e).Contains("Rookie Weekly \"You\"")).ShowDetails();
        details = custom.GetComponentInChildren<WidgetTournamentDetailsCustom>();
        Assert.Equal(new[] { "<sprite=31>1", "You", "80 cm", "1." }, Texts(Child(details, "_leaderboard").transform).Take(4));
        // Each of the three tiers shows a percentage line.
        Assert.Equal(3, Texts(Child(details, "_rewards").transform).Count(x => x.EndsWith("%")));
        Assert.Equal(new[] { "<sprite=6>50" }, Texts(Child(details, "_price").transform));
    }
}
