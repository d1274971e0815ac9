/*
 * Drives the booted game through whole frames and asserts on what the player would see or keep.
 * Each fact calls Boot, acts on the shared singletons (Player.Current, MenuManager.Instance,
 * PopupManager.Instance, BackendManager.Instance), then runs EngineLoop frames so queued UI work,
 * Start calls and LateUpdate passes take effect. EngineLoop.Reset followed by Boot stands for a
 * new run of the game that still reads what the earlier run saved. Static state such as culture,
 * language and event handlers is put back in finally blocks so one fact cannot leak into the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using ValnevexSdk;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// Loads the prefab named by the component type's full name from Resources, instantiates it and
    /// returns that component. If the resource is missing or is not a GameObject, the as-cast
    /// yields null and the call throws NullReferenceException.
    /// </summary>
    static T Make<T>() where T : Component
    {
        return (UnityEngine.Object.Instantiate(Resources.Load(typeof(T).ToString())) as GameObject).GetComponent<T>();
    }

    // The popups shown, by title.
    static string[] Shown()
    {
        // Only active, not-yet-destroyed roots count, since Unity makes a destroyed object compare
        // equal to null. The first text of each popup is taken as its title.
        return EngineLoop.Roots.Where(g => g != null && g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<Popup>())
            .Select(p => Texts(p).First()).ToArray();
    }

    [Fact]
    public void BootSavesThePlayerOnQuitAndPauseAndTheNextRunFindsIt()
    {
        Boot();
        Player.Current.Loot.Add(new Inventory("lootCoin", 123), null);
        string bounties = Player.Current.Bounties.ToJsonData().toJson();
        // Quitting is what writes this first save; no explicit save call is made.
        Application.Quit();

        EngineLoop.Reset();
        // The second run must rebuild the coins and the bounties from that save alone; the
        // bounties are compared as JSON text so any field that changed would show up.
        Boot();
        Assert.Equal(123, Player.Current.Loot.Get("lootCoin").Amount);
        Assert.Equal(bounties, Player.Current.Bounties.ToJsonData().toJson());

        Player.Current.Loot.Add(new Inventory("lootCoin", 7), null);
        // This time the save comes from pausing without quitting: 123 coins kept from before plus
        // the 7 just added gives 130.
        EngineLoop.Pause(true);
        EngineLoop.Reset();
        Boot();
        Assert.Equal(130, Player.Current.Loot.Get("lootCoin").Amount);
    }

    [Fact]
    public void BootWarnsOfAMissingTableOrAnUnreadableSaveAndStillOpensTheWorlds()
    {
        // The Credits table is moved out of the build output so that loading it fails during Boot.
        string table = Path.Combine(AppContext.BaseDirectory, "Resources", "Credits.txt");
        // A fresh GUID in the temp folder keeps the moved file from clashing with any other file
        // there.
        string aside = Path.Combine(Path.GetTempPath(), "Credits-" + Guid.NewGuid().ToString("N"));
        TextWriter error = Console.Error;
        StringWriter warnings = new StringWriter();
        File.Move(table, aside);
        try
        {
            // Warnings go to standard error, so swapping it for a StringWriter captures them for
            // the asserts below.
            Console.SetError(warnings);
            PlayerPrefs.SetString("Player", "{not json");
            Boot();
        }
        finally
        {
            // Standard error and the table are put back even if Boot throws; otherwise later facts
            // would lose both.
            Console.SetError(error);
            File.Move(aside, table);
        }

        Assert.Contains("Missing config table: Credits", warnings.ToString());
        Assert.Contains("Unable to read the saved player", warnings.ToString());
        // Both failures are survivable: the worlds menu still opens and a fresh player has the
        // pond unlocked.
        Assert.NotNull(MenuManager.Instance.Top.GetComponentInChildren<ContentWorlds>());
        Assert.Contains("locationPond", Player.Current.Progress.GetUnlockedLocations().Select(l => l.Id));
        // With no table loaded, the credits popup is built with no entry rows.
        Assert.Empty(PopupCredits.Create().GetComponentsInChildren<WidgetCreditsEntry>());
    }

    [Fact]
    public void MenusStackAndClosingTheTopShowsTheOneBelow()
    {
        Boot();
        Menu worlds = MenuManager.Instance.Top;
        MenuContent quests = MenuContent.Create(ContentQuests.Create(ContentQuests._bountiesTabId));
        MenuManager.Instance.Push(quests);
        // Two frames let the pushed menu finish opening before its state is read.
        EngineLoop.Run(2);

        Assert.Same(quests, MenuManager.Instance.Top);
        Assert.False(quests.IsOpening);
        // A covered menu has its canvas disabled, but its GameObject stays active underneath.
        Assert.False(worlds.GetComponentInParent<MenuCanvas>().Canvas.enabled);
        Assert.True(worlds.gameObject.activeInHierarchy);
        // The pushed menu's canvas sorts at 1, above the worlds menu below it.
        Assert.Equal(1, quests.GetComponentInParent<MenuCanvas>().Canvas.sortingOrder);

        quests.Close();
        EngineLoop.Run(1);
        // Equality with null goes through Unity's overloaded operator, which is true once the
        // object is destroyed; Assert.Null would only test the C# reference.
        Assert.True(quests == null);
        Assert.Same(worlds, MenuManager.Instance.Top);
        Assert.True(worlds.GetComponentInParent<MenuCanvas>().Canvas.enabled);

        // A null menu is refused, and popping an empty stack does nothing.
        MenuManager.Instance.Push(null);
        Assert.Same(worlds, MenuManager.Instance.Top);
        // Clear empties the stack; the Pop that follows must then do nothing and leave Top null.
        MenuManager.Instance.Clear();
        MenuManager.Instance.Pop();
        Assert.Null(MenuManager.Instance.Top);

        // A canvas gives its children, hidden ones too, its order at the next LateUpdate.
        MenuCanvas canvas = MenuCanvas.Create(7);
        SpriteRenderer hidden = new GameObject("Fx").AddComponent<SpriteRenderer>();
        hidden.gameObject.SetActive(false);
        canvas.SetAsParent(hidden.transform);
        // Parenting alone does not change the sorting order; it stays 0 until a frame runs the
        // canvas's LateUpdate, and the inactive renderer is updated too.
        Assert.Equal(0, hidden.sortingOrder);
        EngineLoop.Run(1);
        Assert.Same(canvas.transform, hidden.transform.parent);
        Assert.Equal(7, hidden.sortingOrder);
    }

    [Fact]
    public void PopupsShowOneAtATimeInPriorityOrder()
    {
        Boot();
        PopupManager popups = PopupManager.Instance;
        // Five popups are queued before any frame runs, so the first one pushed is shown at once
        // and the others wait by priority.
        popups.Push(PopupMessage.Create("First", null), PopupPriority.normal);
        popups.Push(PopupMessage.Create("Last", null), PopupPriority.last);
        popups.Push(PopupMessage.Create("Normal", null), PopupPriority.normal);
        popups.Push(PopupMessage.Create("Next", null), PopupPriority.next);
        popups.Push(PopupMessage.Create("Normal2", null), PopupPriority.normal);
        EngineLoop.Run(2);
        Assert.Equal(new[] { "First" }, Shown());
        // With one popup up the depth reads 100; it reads 101 once Immediate sits over First, and
        // 99 when none is shown.
        Assert.Equal(100, popups.GetDepth());

        // Immediate does not wait in the queue: it shows over First at once, and First shows again
        // after it is popped.
        popups.Push(PopupMessage.Create("Immediate", null), PopupPriority.immediate);
        EngineLoop.Run(2);
        Assert.Equal(new[] { "Immediate" }, Shown());
        Assert.Equal(101, popups.GetDepth());

        List<string> order = new List<string>();
        // Six pops against five queued popups: after the last one nothing is shown, which is why
        // the list has five titles. Next goes ahead of the earlier normals and Last comes after
        // them all.
        for (int i = 0; i < 6; i++)
        {
            popups.Pop();
            EngineLoop.Run(2);
            order.AddRange(Shown());
        }
        Assert.Equal(new[] { "First", "Next", "Normal", "Normal2", "Last" }, order);

        // An empty queue: nothing to dismiss, a null popup is refused.
        popups.Pop();
        popups.Push(null);
        EngineLoop.Run(2);
        Assert.Empty(Shown());
        // Popping with nothing shown and pushing null both leave the depth at the empty value.
        Assert.Equal(99, popups.GetDepth());
    }

    [Fact]
    public void TitledPopupsAndALoadingPopupThatCannotBeDismissed()
    {
        Boot();
        Assert.Equal("Credits", Texts(PopupCredits.Create()).First());

        Popup loading = PopupLoading.Create();
        PopupManager.Instance.Push(loading, PopupPriority.immediate);
        EngineLoop.Run(2);
        Assert.False(loading.IsDismissable);
        Assert.Null(loading.GetComponentInChildren<WidgetButton>());
        Assert.NotNull(loading.GetComponentInChildren<WidgetLoadingWheel>());

        // Neither a manager pop nor a dismiss request removes a popup that cannot be dismissed; it
        // stays active.
        PopupManager.Instance.Pop();
        loading.Dismiss();
        EngineLoop.Run(2);
        Assert.True(loading.gameObject.activeInHierarchy);

        // Only Close destroys it, as the overloaded null check below shows.
        loading.Close();
        EngineLoop.Run(2);
        Assert.True(loading == null);
    }

    [Fact]
    public void CreditsListEveryRowInTableOrderInTheCurrentLanguage()
    {
        Boot();
        Popup credits = PopupCredits.Create();
        string[] english = Texts(credits);
        // The label count ties the texts read to the TextMeshProUGUI labels one to one, so no row
        // is missing or extra.
        Assert.Equal(english.Length, credits.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Length);
        Assert.Equal(new[] { "Credits", "Game Design", "Marie Tremblay", "Programming", "Louis Gagnon", "Chloé Roy", "Art", "Samuel Côté", "Thanks for playing!" }, english);

        // A French device: the game starts in French and the server records it.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The culture is changed before Reset and Boot, so language detection at startup sees the
        // French device.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            EngineLoop.Reset();
            Boot();
            Assert.Contains("Lacs verts", Texts(MenuManager.Instance.Top));
            // The account kept by the backend's server is looked up by the player's Rid, and it
            // must hold the language chosen at boot.
            Assert.Equal("french", ValnevexServer.FindAccount(BackendManager.Instance.Credentials.Rid).Language);
            string[] french = Texts(PopupCredits.Create());
            // The title is skipped, then the first two section headings with a name between them
            // are checked in table order.
            Assert.Equal(new[] { "Conception du jeu", "Marie Tremblay", "Programmation" }, french.Skip(1).Take(3));
            Assert.Equal("Merci d'avoir joué !", french.Last());
        }
        finally
        {
            // Both the culture and the static language are restored, since Boot switched the
            // language and later facts expect English.
            CultureInfo.CurrentCulture = culture;
            LocalizationManager.Language = Language.english;
        }
    }

    [Fact]
    public void GameNotificationShowsTitleMessageAndIconAndRaisesItsTarget()
    {
        Boot();
        GameNotification gn = new GameNotification
        {
            Title = new LocalizedText("txt_world0"),
            Message = new LocalizedText("txt_aquariumMultipleFishGrown", 2),
            Target = LocationNotificationTarget.aquarium,
            CreateIcon = () => ImageHelper.CreateImage("iconAquarium", ImageHelper.FailMode.useDefault)
        };
        // The message is formatted with its argument 2, and the title comes from a world's text
        // id.
        WidgetGameNotification widget = WidgetGameNotification.Create(gn);
        // The message line is read before the title line.
        Assert.Equal(new[] { "2 fish have grown in your aquarium!", "Green Lakes" }, Texts(widget));
        // The icon factory runs when the widget is built; Instantiate appends (Clone) to the
        // instance's name.
        Assert.Contains(widget.GetComponentsInChildren<Image>(), i => i.name == "iconAquarium(Clone)");

        LocationNotificationTarget target = LocationNotificationTarget.none;
        Action<LocationNotificationTarget, Hashtable> tapped = (t, d) => target = t;
        // The handler is removed in finally so it cannot be raised by a later fact.
        SystemEvents.NotificationTriggeredEvent += tapped;
        try { widget.Execute(); }
        finally { SystemEvents.NotificationTriggeredEvent -= tapped; }
        Assert.Equal(LocationNotificationTarget.aquarium, target);

        // No title: the title line hides.
        WidgetGameNotification untitled = WidgetGameNotification.Create(new GameNotification { Message = new LocalizedText("txt_world1") });
        // GetComponentsInChildren skips inactive objects, so with no title only the message line
        // is listed.
        Assert.Equal(new[] { "_message" }, untitled.GetComponentsInChildren<WidgetLocalizedText>().Select(l => l.name));
    }

    [Fact]
    public void AquariumStackerMergesTheNotificationsWithinItsDelay()
    {
        Boot();
        List<GameNotification> queued = new List<GameNotification>();
        // Delay of one second; every notification the stacker releases is handed to queued.Add.
        AquariumNotificationStacker stacker = new AquariumNotificationStacker(1f, queued.Add);
        GameNotification one = new GameNotification { Message = new LocalizedText("txt_world0") };
        // At a thirtieth of a second a frame, the three adds come at 0, 5 and 10 frames and the
        // loop ends at 15 frames, half a second in, still inside the delay.
        for (int i = 0; i < 3; i++)
        {
            stacker.Add(one);
            EngineLoop.Run(5);
            stacker.Update();
        }
        Assert.Empty(queued);

        // At 35 frames the first add is past one second while the third is only 25 frames old, so
        // the window is counted from the first notification, and the three merge into a single
        // count of 3.
        EngineLoop.Run(20);
        stacker.Update();
        Assert.Single(queued);
        Assert.Equal("3 fish have grown in your aquarium!", queued[0].Message.ToString());
        Assert.Equal(LocationNotificationTarget.aquarium, queued[0].Target);
        Assert.StartsWith("iconAquarium", queued[0].CreateIcon().name);

        // Alone within its delay, a notification is queued as it is.
        stacker.Add(one);
        // Thirty-one frames is just over the one-second delay, and a lone notification is passed
        // on as the same instance.
        EngineLoop.Run(31);
        stacker.Update();
        Assert.Same(one, queued[1]);
    }

    [Fact]
    public void ToggleGroupSelectsTheTabAndIgnoresAnUnknownId()
    {
        Boot();
        WidgetToggleGroup group = new GameObject("Tabs").AddComponent<WidgetToggleGroup>();
        Dictionary<string, WidgetButton> tabs = new Dictionary<string, WidgetButton>();
        foreach (string id in new[] { "fish", "gear", "shop" })
        {
            WidgetButtonToggle toggle = Make<WidgetButtonToggle>();
            toggle.transform.SetParent(group.transform, false);
            WidgetButton button = toggle.gameObject.AddComponent<WidgetButton>();
            // _id is a private field of WidgetButton, so it is set by reflection; if the field
            // were renamed, GetField would return null and SetValue would throw.
            typeof(WidgetButton).GetField("_id", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(button, id);
            // The selected tab is the one whose button is not interactable, so fish starts out
            // selected.
            button.Button.interactable = id != "fish";
            tabs[id] = button;
        }
        // selected reads the selection back through that same rule, and iconOn reads whether a
        // tab's _on child is active.
        Func<string[]> selected = () => tabs.Keys.Where(id => !tabs[id].Button.interactable).ToArray();
        Func<string, bool> iconOn = id => tabs[id].transform.Find("_on").gameObject.activeSelf;

        group.RefreshSelectedTab("gear");
        Assert.Equal(new[] { "gear" }, selected());
        Assert.True(iconOn("gear"));
        Assert.False(iconOn("fish"));

        // An id with no matching tab leaves the current selection as it was.
        group.RefreshSelectedTab("unknown");
        Assert.Equal(new[] { "gear" }, selected());

        EngineLoop.Run(1);
        // The click is sent only after a frame has run, and clicking a tab selects it just like
        // RefreshSelectedTab does.
        tabs["shop"].Button.onClick.Invoke();
        Assert.Equal(new[] { "shop" }, selected());
    }

    [Fact]
    public void SharedWidgetsListLoadingInputExplosionAndBootFisher()
    {
        Boot();
        WidgetList list = WidgetList.Create("ListReward");
        LayoutElement grown = list.GetComponent<LayoutElement>();
        float min = grown.minHeight, preferred = grown.preferredHeight;
        LayoutElement layout = new GameObject("LaidOut").AddComponent<LayoutElement>();
        layout.minHeight = 10;
        layout.preferredHeight = 20;
        list.Add(layout.gameObject);
        RectTransform sized = new GameObject("Sized").AddComponent<Image>().GetComponent<RectTransform>();
        sized.sizeDelta = new Vector2(50, 30);
        list.Add(sized.gameObject);
        // A child with a LayoutElement adds its own min and preferred heights, 10 and 20; a child
        // without one adds its rect height, 30, to both. That makes min grow by 40 and preferred
        // by 50.
        Assert.Equal(min + 40, grown.minHeight);
        Assert.Equal(preferred + 50, grown.preferredHeight);

        WidgetLoading loading = Make<WidgetLoading>();
        // Lists the names of the active children under the root; GetComponentsInChildren leaves
        // out inactive ones.
        Func<string> views = () => string.Join(",", loading.GetComponentsInChildren<RectTransform>().Where(r => r != loading.transform).Select(r => r.name));
        Assert.Equal("_loading", views());
        loading.OnSuccess();
        Assert.Equal("_content", views());
        loading.OnError();
        // An error shows _error alongside the content instead of replacing it, and Reset returns
        // to the loading view alone.
        Assert.Equal("_content,_error", views());
        loading.Reset();
        Assert.Equal("_loading", views());

        WidgetInputField field = Make<WidgetInputField>();
        EngineLoop.Run(1);
        InputField input = field.GetComponentInChildren<InputField>();
        input.onValueChanged.Invoke("Hunter");
        Assert.Equal(new[] { "Hunter" }, Texts(field));
        // Typing puts the text in the label and moves the caret to the end: 6 is the length of
        // "Hunter".
        Assert.Equal(6, input.caretPosition);

        WidgetExplosion explosion = Make<WidgetExplosion>();
        GameObject root = new GameObject("Root");
        explosion.transform.SetParent(root.transform, false);
        explosion.Trigger();
        // Triggering spawns 10 item clones, counted anywhere under the new root.
        Assert.Equal(10, root.GetComponentsInChildren<Transform>().Count(t => t.name == "_item(Clone)"));

        MenuBoot boot = Make<MenuBoot>();
        EngineLoop.Run(1);
        // One frame after the boot menu is made, its fisher is in the bigStruggle animation state.
        Assert.Equal(FisherAnimationState.bigStruggle, boot.GetComponentInChildren<FisherAnimator>().State);
    }

    [Fact]
    public void CheatButtonsChangeThePlayerShowTheirStateAndClose()
    {
        Boot();
        MenuCheats cheats = Make<MenuCheats>();
        cheats.AddCoins(); cheats.AddCash(); cheats.AddTrophies(); cheats.AddXP();
        Assert.All(new[] { "lootCoin", "lootCash", "lootTournamentMedal", "lootXP" }, id => Assert.True(Player.Current.Loot.Get(id).Amount > 0));

        cheats.AlwaysBite(); cheats.FastProgress(); cheats.UnlockEverything(); cheats.CoinDoubler();
        EngineLoop.Run(1);
        // Each toggle label reads its own state, in this order, after a frame has refreshed them.
        Assert.Equal(new[] { "Fish always bite: ON", "Fast progress: ON", "Unlock everything: ON", "Coin doubler: ON" }, Texts(cheats));
        Assert.True(Player.Current.Loot.HasCoinDoubler());

        // Calling a toggle again turns it off, and the other toggles keep their state.
        cheats.AlwaysBite(); cheats.CoinDoubler();
        EngineLoop.Run(1);
        Assert.Equal(new[] { "Fish always bite: OFF", "Fast progress: ON", "Unlock everything: ON", "Coin doubler: OFF" }, Texts(cheats));
        Assert.False(Player.Current.Loot.HasCoinDoubler());

        Mission[] before = Player.Current.Bounties.GetCurrentBounties().ToArray();
        // With a very long timer the bounties would not roll over by themselves, so any change
        // below comes from ResetBounties.
        Player.Current.Bounties.SetTimer(new Timer(999999));
        cheats.ResetBounties();
        Assert.Equal(3, Player.Current.Bounties.GetCurrentBountiesCount());
        // The reset gives three bounties, none of which equals one held before.
        Assert.Empty(before.Intersect(Player.Current.Bounties.GetCurrentBounties()));

        cheats.Customizations();
        // Every customization in the gear database ends up owned exactly once.
        Assert.All(Databases.GearDB.GetGearConfigs().Where(c => c.IsCustomization()), c => Assert.Equal(1, Player.Current.Gear.GetUniqueGearCount(c.Id)));

        cheats.Missions();
        EngineLoop.Run(2);
        // Missions opens the quests menu, and closing the cheats menu goes back to the worlds
        // menu.
        Assert.NotNull(MenuManager.Instance.Top.GetComponentInChildren<ContentQuests>());
        cheats.Close();
        EngineLoop.Run(2);
        Assert.NotNull(MenuManager.Instance.Top.GetComponentInChildren<ContentWorlds>());
    }

    [Fact]
    public void InGameCheatOpensTheCheatFishListAndChangesTheWeather()
    {
        Boot();
        LocationConfig pond = Databases.LocationDB.GetLocationConfig("locationPond");
        // Loads a game at the pond, not the menu, so that GameManager has a location with a
        // weather manager.
        LoadingManager.Instance.Load(new LoadConfigGame(new GameConfig(pond), false));
        EngineLoop.Run(2);
        LocationWeatherManager weather = GameManager.Instance.Location.GetWeatherManager();
        Popup popup = PopupInGameCheat.Create(pond, weather);
        PopupManager.Instance.Push(popup);
        EngineLoop.Run(2);
        // The pushed popup wraps the cheat content, which is found among its children.
        PopupInGameCheat cheat = popup.GetComponentInChildren<PopupInGameCheat>();

        cheat.WeatherSnow();
        Assert.Equal(WeatherState.Snow, weather.State);
        cheat.WeatherCalm();
        // The calm cheat sets the weather to Clear, and it takes effect without running a frame.
        Assert.Equal(WeatherState.Clear, weather.State);

        cheat.ShowFishCheatPopup();
        EngineLoop.Run(2);
        // Opening the fish cheat list destroys the in-game cheat popup, so it compares equal to
        // null.
        Assert.True(popup == null);
        Assert.Equal(new[] { "Quiet Pond" }, Shown());
        // The only popup shown now is titled with the location's name, and it lists three fish
        // entries.
        Assert.Equal(3, EngineLoop.Roots.SelectMany(g => g.GetComponentsInChildren<WidgetCheatFishListEntry>()).Count());
    }
}
