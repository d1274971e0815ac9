/*
 * Tests the friends menu, the news feed, the leaderboards, cloud identities and the support link
 * against a server whose API is imported statically. Login, AddFriend, PostScore, SendMessage,
 * SaveProfile, FindAccount and RemoveFriend change server state directly, and the game picks it up
 * through its managers once EngineLoop runs. The helpers create named accounts, befriend them from
 * the signed-in player's rid, post scores and open the friends content after downloading the
 * friend list. Most assertions read the visible texts of rows, so they depend on the order of
 * texts inside each prefab.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using NativeShare;
using SocialSignIn;
using UnityEngine;
using UnityEngine.UI;
using ValnevexSdk;
using static ValnevexSdk.ValnevexServer;
using Xunit;

// Other players are accounts made on the game-server stand-in.
public class FriendTests : GameTest
{
    /// <summary>
    /// Read fresh on every use, because taking another identity into use switches the credentials.
    /// </summary>
    private static string MyRid { get { return BackendManager.Instance.Credentials.Rid; } }

    /// <summary>
    /// Each name gets its own device id, so the same name logs into the same account again; the
    /// username is set afterwards so rows show the name.
    /// </summary>
    private static ServerAccount Account(string name) { ServerAccount a = Login("device-" + name, "english"); a.Username = name; return a; }

    /// <summary>
    /// The request goes from the signed-in player to the account's public id; the account is
    /// returned for chaining.
    /// </summary>
    private static ServerAccount Befriend(ServerAccount a) { AddFriend(MyRid, a.PublicId, out _); return a; }

    private static void Score(string rid, string board, long score) { PostScore(rid, board, score, true); }

    /// <summary>
    /// The hour only orders the entries. The rows show Ann rather than the stored display name, so
    /// the feed takes the name from the friend.
    /// </summary>
    private static Hashtable News(string type, int hour, string friendId, string fishId)
    {
        return new Hashtable { { "Type", type }, { "Timestamp", new DateTime(2020, 3, 1, hour, 0, 0, DateTimeKind.Utc).ToFileTimeUtc() },
            { "FriendId", friendId }, { "DisplayName", "Annie" }, { "FishId", fishId }, { "Rating", "S" }, { "IsRead", false } };
    }

    /// <summary>
    /// The friend list is downloaded first so the content builds from the server's current state.
    /// With no tab given, the content chooses one: the feed when there is news and no waiting
    /// invite reward, otherwise the friends tab.
    /// </summary>
    private static ContentFriends OpenFriends(string tab)
    {
        SocialManager.Instance.Friends.Download();
        EngineLoop.Run(1);
        var friends = tab == null ? ContentFriends.Create() : ContentFriends.Create(tab);
        MenuManager.Instance.Push(MenuContent.Create(friends));
        EngineLoop.Run(3);
        return friends;
    }

    /// <summary>
    /// Only active roots are searched, and the first match is returned, or null.
    /// </summary>
    private static T Shown<T>() where T : Component { return EngineLoop.Roots.Where(r => r != null && r.activeInHierarchy).Select(r => r.GetComponentInChildren<T>()).FirstOrDefault(c => c != null); }

    /// <summary>
    /// Includes inactive objects; First throws when no child has the name.
    /// </summary>
    private static GameObject Child(Component root, string name) { return root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject; }

    private static WidgetFriend Row(ContentFriends friends, string name) { return friends.GetComponentsInChildren<WidgetFriend>().First(r => r.Friend.GetDisplayName() == name); }

    // Each row's first three texts (a leaderboard's name, value, position).
    private static string[] Lines<T>(Component root, int skip = 0) where T : Component { return root.GetComponentsInChildren<T>().Select(r => string.Join(" ", Texts(r).Skip(skip).Take(3))).ToArray(); }

    private static void ClickYes()
    {
        // The second button of the confirmation message is the one that confirms.
        Child(Shown<PopupMessage>(), "_button2").GetComponent<WidgetButton>().OnClick.Invoke();
        EngineLoop.Run(2);
    }

    private static void AddByCode(string code)
    {
        Shown<WidgetFriends>().AddFriend();
        // Surrounding spaces are left in the code, as one caller passes them.
        Shown<PopupAddFriend>().GetComponentInChildren<InputField>().text = code;
        Shown<PopupAddFriend>().AddFriend();
        EngineLoop.Run(2);
    }

    [Fact]
    public void FriendNewsFromTheSaveAndFromMessagesAreListedNewestFirstReadAndKept()
    {
        var ann = Account("Ann");
        // Entries are saved at hours 10, 12 and 11; the friendParty one is dropped on load,
        // leaving the catch at 11 first and the score at 10 second.
        var saved = new ArrayList { News("friendScore", 10, ann.Rid, "fishTrout"), News("friendParty", 12, ann.Rid, "fishPike"), News("friendCatch", 11, ann.Rid, "fishPike") };
        PlayerPrefs.SetString("Player", new Hashtable { { "NewsFeed", new Hashtable { { "News", saved } } } }.toJson());
        Boot();
        Befriend(ann);

        // News and no invite reward: the feed opens. The unknown type is dropped.
        var friends = OpenFriends(null);
        var rows = friends.GetComponentsInChildren<WidgetNews>();
        Assert.Equal(2, rows.Length);
        Assert.Contains("Ann caught a Pike rated S.", Texts(rows[0]));
        Assert.Contains("Ann beat your record for the Trout.", Texts(rows[1]));
        // Executing the catch news opens the Pike's popup.
        rows[0].Execute();
        EngineLoop.Run(2);
        Assert.Equal("Pike", Texts(Shown<Popup>())[0]);

        // A friend's tournament comes as a message; an unknown message is ignored.
        var t = Player.Current.Tournaments.GetCurrentTournament("tournamentWeeklyRookie");
        var data = new FriendTournamentContextData { ValnevexId = ann.Rid, DisplayName = "Ann", TournamentId = t.Config.Id,
            ScheduleEvent = t.ScheduledEvent, Entry = t.GetRankedEntry().CreateEmptyCopy() };
        SendMessage(ann.Rid, MyRid, "friendTournament", "", "", data.ToJsonData().toJson());
        SendMessage(ann.Rid, MyRid, "friendParty", "", "", "{}");
        // Unpausing lets the game read the two sent messages; only the tournament one becomes
        // news.
        EngineLoop.Pause(false);
        string text = "Ann entered the tournament Rookie Weekly.";
        // The tournament news is the newest, so it heads the feed.
        Assert.Equal(new[] { "Tournament", text }, Texts(friends.GetComponentsInChildren<WidgetNews>()[0]));

        Player.Current.Save();
        Player.LoadCurrent();
        var news = Player.Current.NewsFeed.GetNews(NewsFeedType.friends);
        Assert.Equal(text, news[0].GetDescription().ToString());
        // After the reload only the newest entry is unread.
        Assert.Equal(new[] { false, true, true }, news.Select(n => n.IsRead()));
    }

    [Fact]
    public void FriendsTabListsFriendsByLastLoginThenInviteSlotsAndSharesTheCode()
    {
        Boot();
        Befriend(Account("Bob")).LastLoginTime = DateTime.UtcNow.AddHours(-2);
        var ann = Befriend(Account("Ann"));
        ann.LastLoginTime = DateTime.UtcNow.AddMinutes(-5);
        // Only Ann has a progression score, so only her row shows stars.
        Score(ann.Rid, "progression", 12);

        var friends = OpenFriends(null);
        // Ann logged in more recently, so her row comes first.
        Assert.Equal(new[] { "Ann Last played 5m ago 12<sprite=7>", "Bob Last played 2h ago" }, Lines<WidgetFriend>(friends));
        // Another board arriving leaves the progress bar as it is.
        LeaderboardsManager.Instance.RefreshFriendsLeaderboard("fishTrout", true);
        EngineLoop.Run(1);
        Assert.True(Child(Row(friends, "Ann"), "_progress").activeSelf);
        var slots = friends.GetComponentsInChildren<WidgetFriendInvite>();
        // With two friends the invite slots are numbered from 3, and only the first one offers the
        // invite button.
        Assert.Equal(new[] { "3.", "4.", "5." }, slots.Select(s => Texts(s)[0]));
        Assert.Equal(new[] { true, false, false }, slots.Select(s => Child(s, "_inviteButton").activeSelf));

        string code = BackendManager.Instance.Credentials.PublicId;
        Assert.Contains("Friend code: " + code, Texts(friends));
        Shown<WidgetFriends>().ShareCode();
        // Each share is recorded with its message and link joined by "|".
        Assert.Equal("Fish with me! My friend code is " + code + ".|share.example", ShareSheet.Shared.Last());
    }

    [Fact]
    public void AFriendAddedByCodeFillsTheNextRungWhoseRewardIsRedeemedOnce()
    {
        Boot();
        var ann = Account("Ann");
        // News exists, which would normally open the feed.
        Player.Current.NewsFeed.AddNews(NewsFactory.Create(News("friendCatch", 10, ann.Rid, "fishPike")));
        OpenFriends(ContentFriends._friendsTabId);
        AddByCode("999");
        Assert.Contains("No player has the code 999.", Texts(Shown<Popup>()));
        Shown<PopupMessage>().Close();
        // The surrounding spaces are trimmed, so the padded code still finds Ann.
        AddByCode(" " + ann.PublicId + " ");
        Assert.Equal("Ann", Shown<WidgetFriend>().Friend.GetDisplayName());

        // Reopened on the friends tab despite the news, as a reward waits there and on the badge.
        var row = OpenFriends(null).GetComponentInChildren<WidgetFriend>();
        // The badge prefab is instantiated on its own to check that it follows the waiting reward.
        var badge = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("WidgetFriendAddedBadge"))).transform;
        EngineLoop.Run(1);
        Assert.True(Child(badge, "_badge").activeSelf);
        int coins = Player.Current.Loot.Get(LootDatabase.LOOT_COIN_ID).Amount;
        row.RedeemReward();
        EngineLoop.Run(1);
        Assert.Equal(coins + 500, Player.Current.Loot.Get(LootDatabase.LOOT_COIN_ID).Amount);
        // Once redeemed, the reward button is replaced by the buttons panel, and the reward space
        // keeps one child.
        Assert.False(Child(row, "_rewardButton").activeSelf);
        Assert.True(Child(row, "_buttonsPanel").activeSelf);
        Assert.Equal(1, Child(row, "_rewardSpace").transform.childCount);
        Assert.False(Child(badge, "_badge").activeSelf);
    }

    [Fact]
    public void FriendRowsShowStatsMuteAndUnfriendOrSayWhyNot()
    {
        Boot();
        var ann = Befriend(Account("Annabelle Lee"));
        var bob = Befriend(Account("Bob"));
        Score(ann.Rid, "progression", 12);
        // Only Ann has a saved profile, so loading Bob's stats fails with an error popup.
        SaveProfile(ann.Rid, "{}", "{}");
        var friends = OpenFriends(null);
        Row(friends, "Bob").LoadFriendStats();
        EngineLoop.Run(1);
        Assert.Contains("Your friends could not be loaded.", Texts(Shown<Popup>()));
        Shown<PopupMessage>().Close();
        var row = Row(friends, "Annabelle Lee");
        row.LoadFriendStats();
        EngineLoop.Run(2);
        // The long name is shortened, and 12 is Ann's progression score.
        Assert.Equal(new[] { "Annabelle...", "12<sprite=7>", "<sprite=14>0" }, Texts(MenuManager.Instance.Top.GetComponentInChildren<WidgetFriendPlayerStar>()));
        MenuManager.Instance.Pop();

        row.ToggleMute();
        EngineLoop.Run(1);
        // Muting puts Ann's rid on the player's blocked list on the server; toggling again removes
        // it.
        Assert.Contains(ann.Rid, FindAccount(MyRid).Blocked);
        row.ToggleMute();
        EngineLoop.Run(1);
        Assert.Empty(FindAccount(MyRid).Blocked);
        Assert.True(Child(row, "_on").activeSelf);

        row.Unfriend();
        ClickYes();
        // After confirming, only Bob is left in the rows.
        Assert.Equal(new[] { bob.Rid }, friends.GetComponentsInChildren<WidgetFriend>().Select(r => r.Friend.ValnevexId));

        // Bob removed the player first.
        RemoveFriend(bob.Rid, MyRid);
        // Bob already removed the player, so this removal fails and the error names his rid.
        Row(friends, "Bob").Unfriend();
        ClickYes();
        Assert.Contains("Could not remove " + bob.Rid + ". Try again later.", Texts(Shown<Popup>()));
    }

    private static string[] ShowPikeBoard()
    {
        // Any open board is closed first, so Shown finds the new one.
        Shown<PopupLeaderboardFish>()?.Close();
        PopupManager.Instance.Push(PopupLeaderboardFish.Create(Databases.FishDB.GetFishConfig("fishPike")));
        EngineLoop.Run(2);
        return Lines<WidgetLeaderboardFriendsEntry>(Shown<PopupLeaderboardFish>());
    }

    [Fact]
    public void FishFriendsBoardSharesPositionsOnTiesMarksYouShowsLengthOrMassAndIgnoresOtherBoards()
    {
        Boot();
        Score(Befriend(Account("Ann")).Rid, "fishPike", 900000);
        Score(Befriend(Account("Bob")).Rid, "fishPike", 900000);
        Score(Befriend(Account("Cyd")).Rid, "fishPike", 300000);
        // A score on the trout board must not appear on the pike board.
        Score(MyRid, "fishTrout", 100000);
        Score(MyRid, "fishPike", 500000);
        // Ann and Bob tie and share position 1, and the next score takes position 2, not 3.
        Assert.Equal(new[] { "Ann 1.12 m 1.", "Bob 1.12 m 1.", "You 80 cm 2.", "Cyd 64 cm 3." }, ShowPikeBoard());
        // The third row is the player's, so its selected background shows.
        Assert.True(Child(Shown<PopupLeaderboardFish>().GetComponentsInChildren<WidgetLeaderboardFriendsEntry>()[2], "_backgroundSelected").activeSelf);
        LeaderboardsManager.Instance.RefreshFriendsLeaderboard("fishTrout", true);
        EngineLoop.Run(1);
        // Refreshing another fish's board leaves the pike rows as they were.
        Assert.Equal(4, Lines<WidgetLeaderboardFriendsEntry>(Shown<PopupLeaderboardFish>()).Length);

        // The entry prefab says whether a fish's score shows as its length or its mass.
        var prefab = ((GameObject)Resources.Load("WidgetLeaderboardFriendsEntry")).GetComponent<WidgetLeaderboardEntry>();
        // The private _format field is set on the loaded prefab asset through reflection, so each
        // board opened afterwards uses it.
        var format = typeof(WidgetLeaderboardEntry).GetField("_format", BindingFlags.NonPublic | BindingFlags.Instance);
        format.SetValue(prefab, LeaderboardEntryFormat.length);
        Assert.Equal("You 80 cm 2.", ShowPikeBoard()[2]);
        format.SetValue(prefab, LeaderboardEntryFormat.mass);
        Assert.Equal("You 6.5 kg 2.", ShowPikeBoard()[2]);
    }

    [Fact]
    public void RankedBoardsShowTheTopAndTheNeighbourhoodWithASpacerAndTournamentScores()
    {
        Boot();
        // Twenty players score 100 down to 81, and the player's 75 ranks 21st.
        for (int i = 0; i < 20; i++) Score(Account("P" + i).Rid, "leaderbardRating", 100 - i);
        Score(MyRid, "leaderbardRating", 75);
        PopupManager.Instance.Push(PopupLeaderboardRating.Create());
        EngineLoop.Run(2);

        var popup = Shown<PopupLeaderboardRating>();
        var rows = Lines<WidgetLeaderboardRatingEntry>(popup);
        // The board shows positions 1 to 10, then the five above the player and the player, 16 to
        // 21.
        Assert.Equal(Enumerable.Range(1, 10).Concat(Enumerable.Range(16, 6)).Select(p => p + "."), rows.Select(r => r.Split(' ').Last()));
        Assert.Equal("You <sprite=14>75 21.", rows.Last());
        // The spacer marks the gap between position 10 and position 16.
        Assert.True(Child(popup, "_space").activeSelf);
        Assert.True(Child(popup, "_content").activeSelf);
        popup.Close();

        var t = Player.Current.Tournaments.GetCurrentTournament("tournamentWeeklyRookie");
        string id = t.GetRankedEntry().GetLeaderboardId(t);
        // The same name logs into the same account, so this score is P0's.
        Score(Account("P0").Rid, id, 84000000);
        Score(MyRid, id, 30000000);
        Score(Account("P0").Rid, "leaderbardTournamentMedals", 5);
        Score(MyRid, "leaderbardTournamentMedals", 2);

        var board = WidgetLeaderboardTournament.Create(t.GetRankedEntry(), id, true);
        EngineLoop.Run(2);
        // One leading text of each tournament row is skipped before name, value and position.
        Assert.Equal(new[] { "P0 84 cm 1.", "You 30 cm 2." }, Lines<WidgetLeaderboardTournamentEntry>(board, 1));

        PopupManager.Instance.Push(PopupLeaderboardTournament.Create());
        EngineLoop.Run(2);
        var medals = Shown<PopupLeaderboardTournament>();
        Assert.Equal(new[] { "P0 <sprite=34>5 1.", "You <sprite=34>2 2." }, Lines<WidgetLeaderboardTournamentMedalsEntry>(medals));
        // With only two entries there is no gap, so the spacer stays hidden.
        Assert.False(Child(medals, "_space").activeSelf);
    }

    private static WidgetCloudIdentity ShowIdentity(ServerAccount a, bool conflict)
    {
        // The identity is built from the account's credentials, with its private save only when
        // one exists.
        var profile = new ProfileIdentity(new CloudIdentity(new Credentials(a.Rid, a.PublicId, a.Username, a.FacebookId, a.GameCenterId, a.GoogleId)),
            a.PrivateData != null ? new CloudProfileData(a.PrivateData.hashtableFromJson()) : null);
        var w = WidgetCloudIdentity.Create(profile, new LocalizedText("txt_you"), conflict);
        // Each network's name in a row of its own, as in the prefab.
        foreach (string name in new[] { "_facebookId", "_googlePlayId", "_gameCenterId" })
        {
            // Wrapping each network text in its own row lets the widget hide a whole row when that
            // network has no id.
            var row = new GameObject(name + "Row");
            row.transform.SetParent(w.transform, false);
            Child(w, name).transform.SetParent(row.transform, false);
        }
        EngineLoop.Run(1);
        return w;
    }

    private static ServerAccount OldPhone()
    {
        var old = Login("old-phone", "english");
        // The saved profile holds 25 cash and one mission star at the pond.
        SaveProfile(old.Rid, "{\"Loot\":{\"_loot\":[{\"Id\":\"lootCash\",\"Amount\":25}]},\"Progress\":{\"Stars\":[{\"LocationId\":\"locationPond\",\"Type\":\"Mission\"}]}}", "{}");
        return old;
    }

    [Fact]
    public void ACloudIdentityShowsItsSaveAndCanBeTakenIntoUse()
    {
        Boot();
        var old = OldPhone();
        var fb = SignInService.SignIn("facebook");
        LinkIdentity(old.Rid, "facebook", fb.Id, fb.Name, "");
        old.GoogleId = "g-42";

        var w = ShowIdentity(old, false);
        // The widget lists the label, the id, the one star, the 25 cash, the linked sign-in name
        // and the raw Google id.
        Assert.Equal(new[] { "You", "ID: " + old.PublicId, "<sprite=7> 1", "<sprite=5>25", "Local facebook player", "g-42" }, Texts(w));
        Assert.Equal(GameSettings.Gray, Child(w, "_googlePlayId").GetComponent<TMPro.TextMeshProUGUI>().color);
        // No Game Center id is set, so that row is hidden.
        Assert.False(Child(w, "_gameCenterIdRow").activeSelf);
        Assert.True(Child(w, "_btnDelete").activeSelf);

        // Using the identity switches to the old account and loads its save, hence its 25 cash.
        w.Use();
        Assert.Equal(old.Rid, MyRid);
        Assert.Equal(25, Player.Current.Loot.Get(LootDatabase.LOOT_CASH_ID).Amount);
    }

    [Fact]
    public void TheSignedInIdentityShowsTheLivePlayerAndOnlyOthersAreDeleted()
    {
        Boot();
        var mine = FindAccount(MyRid);
        // Cash added on the device shows in the identity, which reflects the live player rather
        // than the server save.
        Player.Current.Loot.Add(new Inventory(LootDatabase.LOOT_CASH_ID, 7), null);

        var w = ShowIdentity(mine, false);
        Assert.Contains("<sprite=5>7", Texts(w));
        // The signed-in identity offers neither use nor delete outside a conflict, and Delete
        // leaves its account in place.
        Assert.False(Child(w, "_btnUse").activeSelf);
        Assert.False(Child(w, "_btnDelete").activeSelf);
        w.Delete();
        Assert.NotNull(FindAccount(mine.Rid));
        // In a conflict the signed-in identity can be taken into use.
        Assert.True(Child(ShowIdentity(mine, true), "_btnUse").activeSelf);

        var old = OldPhone();
        // In a conflict another account cannot be deleted, but outside one its delete removes the
        // account from the server.
        Assert.False(Child(ShowIdentity(old, true), "_btnDelete").activeSelf);
        ShowIdentity(old, false).Delete();
        Assert.Null(FindAccount(old.Rid));
    }

    [Fact]
    public void SupportLinkCarriesThePlayerIdVersionAndDevice()
    {
        Boot();
        string link = SupportHelper.CreateSupportLink();
        // The body is percent-encoded, %20 for spaces and %0D%0A for line breaks.
        Assert.StartsWith("http://support.valnevex.ca?subject=Support%20request&body=Tell%20us%20what%20happened:%0D%0A", link);
        // The ID, version, device and OS each sit on their own line in the body.
        Assert.Contains("%0D%0AID:%20" + BackendManager.Instance.Credentials.PublicId + "%0D%0AVersion:%201.0.0%0D%0ADevice:%20Engine%20stand-in%0D%0AOS:%20", link);
    }
}
