/*
 * Tests of what two players share through one server: friends, leaderboards and cloud identities.
 * Play quits the running game, resets the engine loop and the sign-ins, points GAME_DATA_PATH at
 * that player's own folder and boots again. A test plays A and notes A's public id or score,
 * switches to B to check what B sees, and may switch back to A.
 */
using System;
using System.IO;
using System.Linq;
using SocialSignIn;
using UnityEngine;
using ValnevexSdk;
using Xunit;

// Two players of one server: two boots, each with its own save folder, on the server that stays.
public class ServerTests : GameTest
{
    /// <summary>
    /// Each test instance gets a new folder, so the saves of different tests never mix.
    /// </summary>
    private readonly string _folders = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    private static ContentWorlds Worlds => MenuManager.Instance.Top.GetComponentInChildren<ContentWorlds>();
    private static string Code => BackendManager.Instance.Credentials.PublicId;
    /// <summary>
    /// Returns the first component of that type found under an active root.
    /// </summary>
    private static T Shown<T>() where T : Component => EngineLoop.Roots.Where(r => r != null && r.activeInHierarchy).Select(r => r.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    private static GameObject Child(Component root, string name) => root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    /// <summary>
    /// Each entry reads as its first three texts joined by spaces. The entries are taken from the
    /// popup holding the first shown entry, in the order they appear there.
    /// </summary>
    private static string[] Rows<T>() where T : Component => Shown<T>().GetComponentsInParent<Popup>()[0].GetComponentsInChildren<T>().Select(r => string.Join(" ", Texts(r).Take(3))).ToArray();

    private static void Catch(params string[] fish)
    {
        // Each fish is sent as a catch message, built with factor 0.9.
        foreach (string id in fish) Message.Send(new MessageCatchedEntity(null, FishFactory.CreateFish(FishFactory.CreateFishProfile(Databases.FishDB.GetFishConfig(id), 0.9f))));
    }

    // The running player quits; the named player's phone starts, with its own sign-ins.
    private void Play(string player)
    {
        Application.Quit();
        EngineLoop.Reset();
        SignInService.Reset();
        // Must be set before Boot so this boot reads and writes only this player's folder.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(_folders, player));
        Boot();
    }

    private static void AddFriend(string code)
    {
        Shown<WidgetFriends>().AddFriend();
        Shown<PopupAddFriend>().AddFriend(code);
        // Three frames let the friend list update.
        EngineLoop.Run(3);
    }

    private static string Stars() => Child(Shown<WidgetFriend>(), "_stars").GetComponent<TMPro.TextMeshProUGUI>().text;

    [Fact]
    public void AFriendAddedByCodeHasItsRewardAndStarsAtOnceAndTheStarsFollowTheFriends()
    {
        Play("A");
        Catch("fishPerch", "fishPike", "fishBass");
        string a = Code;
        Play("B");
        Worlds.ShowFriends();
        EngineLoop.Run(3);
        AddFriend(a);
        // A's three catches give A one star. B's row for A shows it, along with a reward button.
        Assert.True(Child(Shown<WidgetFriend>(), "_rewardButton").activeSelf);
        Assert.Equal("1<sprite=7>", Stars());

        Shown<WidgetFriend>().Unfriend();
        // _button2 confirms the unfriending, after which the friends board holds a single entry.
        // Adding A again shows the same stars.
        Child(Shown<PopupMessage>(), "_button2").GetComponent<WidgetButton>().OnClick.Invoke();
        EngineLoop.Run(3);
        Assert.Single(SocialManager.Instance.Leaderboards.GetFriendsLeaderboard("progression", true).Entries);
        AddFriend(a);
        Assert.Equal("1<sprite=7>", Stars());
    }

    [Fact]
    public void TheRatingAndMedalsBoardsHoldBothPlayersBySavedScore()
    {
        Play("A");
        Catch("fishPerch");
        // One tournament gold medal, expected to read as 10 on the medals board.
        Player.Current.Loot.Add(new Inventory(LootDatabase.LOOT_TOURNAMENT_GOLD_ID, 1), null);
        string a = BackendManager.Instance.Credentials.GetUsername();
        int score = Player.Current.FishBook.GetTotalFisherScore();
        Play("B");

        Worlds.ShowRatingLeaderboard();
        EngineLoop.Run(3);
        // Each row reads name, score and rank: A leads with A's fisher score, and B is second with
        // 0.
        Assert.Equal(new[] { a + " <sprite=14>" + score + " 1.", "You <sprite=14>0 2." }, Rows<WidgetLeaderboardRatingEntry>());
        Shown<PopupLeaderboardRating>().Close();
        Worlds.ShowTournaments();
        EngineLoop.Run(3);
        Shown<ContentTournaments>().ShowLeaderboard();
        EngineLoop.Run(3);
        Assert.Equal(new[] { a + " <sprite=34>10 1.", "You <sprite=34>0 2." }, Rows<WidgetLeaderboardTournamentMedalsEntry>());
    }

    [Fact]
    public void SigningInWithAnotherSavesNetworkOffersBothSavesThenTheOldIdentityIsDeleted()
    {
        Play("A");
        Player.Current.Loot.Add(new Inventory(LootDatabase.LOOT_CASH_ID, 25), null);
        // A signs in with the first provider, so that network now holds A's account.
        Worlds.SignIn("facebook");
        string a = Code;
        Play("B");
        string b = Code;
        // B's first sign-in, on a network holding no other save, offers no choice. The second
        // sign-in, on A's network, offers both saves, B's first.
        Worlds.SignIn("googlePlay");
        Assert.False(PopupManager.Instance.HasPopupStacked<PopupCloudIdentities>());
        Worlds.SignIn("facebook");
        EngineLoop.Run(3);

        WidgetCloudIdentity[] rows = Shown<PopupCloudIdentities>().GetComponentsInChildren<WidgetCloudIdentity>();
        Assert.Equal(new[] { "ID: " + b, "ID: " + a }, rows.Select(r => Texts(r)[1]));
        Assert.Equal(new[] { true, true }, rows.Select(r => Child(r, "_btnUse").activeSelf));
        // Using A's save switches B's phone to A's public id and A's 25 cash.
        rows[1].Use();
        EngineLoop.Run(3);
        Assert.Equal(a, Code);
        Assert.Equal(25, Player.Current.Loot.Get(LootDatabase.LOOT_CASH_ID).Amount);
        Assert.False(PopupManager.Instance.HasPopupStacked<PopupCloudIdentities>());

        Worlds.ShowCloudIdentities();
        EngineLoop.Run(3);
        rows = Shown<PopupCloudIdentities>().GetComponentsInChildren<WidgetCloudIdentity>();
        // The identity list then shows B's old local identity and the current one. Only the old
        // one can be deleted, and deleting it removes it from the server.
        Assert.Equal(new[] { "Local googlePlay player", "You" }, rows.Select(r => Texts(r)[0]));
        Assert.Equal(new[] { true, false }, rows.Select(r => Child(r, "_btnDelete").activeSelf));
        rows[0].Delete();
        EngineLoop.Run(1);
        Assert.Null(ValnevexServer.FindByPublicId(b));
        Assert.Single(Shown<PopupCloudIdentities>().GetComponentsInChildren<WidgetCloudIdentity>());

        // A's phone keeps the account that B's phone joined.
        Play("A");
        Assert.Equal(a, Code);
    }
}
