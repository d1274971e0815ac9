/*
 * Exercises time-driven game code: the global clock and each location's time of day, periods and
 * their boundaries, and visuals that follow them (moon, clouds), plus timers, schedules, images,
 * inline sprites, a grid, collisions and loot pickups. Frame runs a single frame of any length,
 * which lets a test jump whole game hours, while EngineLoop.Run advances normal frames. Play loads
 * a location and returns its TimeOfDayManager, Force then pins a period on that clock, and Add
 * builds a component whose fields are set before Unity wakes it. Most facts depend on Boot having
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimeTests : GameTest
{
    // Runs frames of the given real seconds each (the game clock runs 60 times faster).
    private static void Frame(float seconds)
    {
        // The normal step is saved and then restored in finally, so later frames run at the usual
        // length even if Run throws.
        float step = EngineLoop.FrameSeconds;
        EngineLoop.FrameSeconds = seconds;
        try { EngineLoop.Run(1); }
        finally { EngineLoop.FrameSeconds = step; }
    }

    // Plays a location, as the fish list's play button does.
    private static TimeOfDayManager Play(string locationId)
    {
        // One frame lets the load finish before GameManager's clock is read.
        AutoSingleton<LoadingManager>.Instance.Load(new LoadConfigGame(new GameConfig(Databases.LocationDB.GetLocationConfig(locationId)), false));
        EngineLoop.Run(1);
        return GameManager.Instance.TimeOfDayManager;
    }

    // Forces the period on the session's clock (never new), then lets two frames settle it.
    private static void Force(TimeOfDayManager tod, TimeOfDay period)
    {
        // Always sets up with the pond's config, and the assert checks that forcing a period never
        // counts as a new one.
        tod.Setup(new GameParams(Databases.LocationDB.GetLocationConfig("locationPond"), period));
        Assert.False(tod.IsNewTimeOfDay);
        EngineLoop.Run(2);
    }

    private static T Add<T>(string name, Action<T> setup) where T : Component
    {
        GameObject go = new GameObject(name);
        // Inactive while the component is added, so Awake and OnEnable wait until SetActive(true),
        // after setup has filled its fields.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        setup(component);
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void TheClockRunsAtSixtyTimesAndALocationKeepsItsWorldsHourAndPeriod()
    {
        Boot();
        List<TimeOfDay> changes = new List<TimeOfDay>();
        GameEvents.TimeOfDayChangedEvent += changes.Add;
        DateTime start = GlobalTimeManager.Instance.GetCurrentTime();
        EngineLoop.Run(30);
        // Thirty frames make one real second, which at sixty times speed is 60 game seconds,
        // checked to one decimal place.
        Assert.Equal(60, (GlobalTimeManager.Instance.GetCurrentTime() - start).TotalSeconds, 1);

        TimeOfDayManager bay = Play("locationBay");
        DateTime local = bay.GetCurrentTime();
        // The bay's clock runs six hours ahead of the global clock.
        Assert.Equal(GlobalTimeManager.Instance.GetCurrentTime().AddHours(6), local);
        Assert.Equal(local.ToString("HH:mm"), bay.GetCurrentTimeString());
        Assert.Equal(GlobalTimeManager.GetTimeOfDayFromTime(local), bay.GetCurrentTimeOfDay());
        // Loading the bay raised exactly one period change, for its current period, and a first
        // visit counts as new.
        Assert.Equal(new[] { bay.GetCurrentTimeOfDay() }, changes);
        Assert.True(bay.IsNewTimeOfDay);

        // A game hour a frame, until the next period comes.
        for (int i = 0; i < 12 && changes.Count == 1; i++)
        {
            // Each 60-second frame adds 3600 game seconds, one game hour. The longest period, day
            // from 8 to 18, is ten hours long, so twelve tries always reach the next change.
            Frame(60f);
        }
        // The second change reports the period the bay's clock now reads.
        Assert.Equal(2, changes.Count);
        Assert.Equal(GlobalTimeManager.GetTimeOfDayFromTime(bay.GetCurrentTime()), changes[1]);
    }

    [Fact]
    public void PeriodsStartOnTheirHoursAndHaveTheirDelayElementAndName()
    {
        // The hours below come in pairs on each side of a period start, at the last minute before
        // it and the last minute of its first hour, and 0 and 23 check the wrap across midnight.
        DateTime day = new DateTime(2020, 1, 1);
        // The last minute of hours 0, 3, 4, 7, 8, 17, 18, 21, 22 and 23.
        Assert.Equal("NNDDYYKKNN", string.Concat(new[] { 0, 3, 4, 7, 8, 17, 18, 21, 22, 23 }.Select(h =>
            "DYKN"[(int)GlobalTimeManager.GetTimeOfDayFromTime(day.AddHours(h).AddMinutes(59))])));
        // Hours and minutes are zero-padded to two digits.
        Assert.Equal("07:05", GlobalTimeManager.GetFormattedTimeString(day.AddHours(7).AddMinutes(5)));

        // A delay is the hours from now to the period's start: night starts at 22, so at 23:30 it
        // is -1.5; dawn starts at 4, so at 02:00 it is 2.
        Assert.Equal(-1.5, TimeOfDay.Night.GetDelay(day.AddHours(23.5)), 6);
        Assert.Equal(2, TimeOfDay.Dawn.GetDelay(day.AddHours(2)), 6);
        Assert.Equal(Element.Dark, TimeOfDay.Night.GetElement());
        Assert.Equal(Element.None, TimeOfDay.Invalid.GetElement());
        Boot();
        // Names are localized text, which is why Boot runs before this line.
        Assert.Equal("Dusk", TimeOfDay.Dusk.GetName().ToString());
    }

    [Fact]
    public void AForcedPeriodStartsAtItsHourAndAfterMidnightBelongsToThePreviousDay()
    {
        Boot();
        TimeOfDayManager pond = Play("locationPond");
        Force(pond, TimeOfDay.Night);
        Assert.Equal(TimeOfDay.Night, pond.GetCurrentTimeOfDay());
        DateTime night = pond.GetTimeOfDayStartTime(TimeOfDay.Night);
        // The forced night starts at 22:00.
        Assert.Equal(22, night.Hour);

        // 240 real seconds is four game hours, so 22:00 plus four hours reads 02:00 on the next
        // calendar day.
        Frame(240f);
        EngineLoop.Run(1);
        Assert.Equal(2, pond.GetCurrentTime().Hour);
        Assert.Equal(night, pond.GetTimeOfDayStartTime(TimeOfDay.Night));
        // After midnight the clock still belongs to the day the night began: the night start does
        // not move, and dawn is placed at 04:00 on that same date.
        Assert.Equal(night.Date.AddHours(4), pond.GetTimeOfDayStartTime(TimeOfDay.Dawn));
    }

    [Fact]
    public void ComingBackInTheSamePeriodIsNotNew()
    {
        Boot();
        Play("locationBay");
        // Going back to the world menu between the two plays is what makes the second visit a
        // return.
        AutoSingleton<LoadingManager>.Instance.Load(new LoadConfigMenu(LoadConfigMenu.NextMenuPage.world));
        EngineLoop.Run(1);

        Assert.False(Play("locationBay").IsNewTimeOfDay);
    }

    [Fact]
    public void TheMoonRisesAndFadesThroughTheNight()
    {
        Boot();
        TimeOfDayManager pond = Play("locationPond");
        Force(pond, TimeOfDay.Dusk);
        // Height range max of 4, so the full height of 2 doubled in the checks below reaches it.
        Moon moon = Add<Moon>("Moon", m => m.gameObject.AddComponent<ParallaxRenderer>()._startingHeight._max = 4f);

        // Every 2h15; the moon sees the frame before: 18:00, 20:15, 22:30, 00:45, 03:00, 05:15.
        float[] alpha = { 0f, 0.5f, 1f, 0.5f, 0f, 0f };
        float[] height = { 0f, 1f, 2f, 1f, 0f, 0f };
        for (int i = 0; i < alpha.Length; i++)
        {
            // 135 real seconds is 8100 game seconds, 2h15 a frame, starting from dusk at 18:00.
            Frame(135f);
            Assert.Equal(alpha[i], moon.GetComponent<SpriteRenderer>().color.a, 2);
            // The moon climbs with its alpha: at full alpha, 22:30, it stands at 4; at half alpha
            // it stands at 2.
            Assert.Equal(height[i] * 2f, moon.transform.position.y, 2);
        }
    }

    [Fact]
    public void CloudsFadeOutAndBackInWithTheSpritesOfTheNewPeriod()
    {
        Boot();
        TimeOfDayManager pond = Play("locationPond");
        Force(pond, TimeOfDay.Day);
        Sprite day = Sprite.Create(null, new Rect(), Vector2.zero), dusk = Sprite.Create(null, new Rect(), Vector2.zero);
        ParallaxRenderer cloud = new GameObject("cloud").AddComponent<ParallaxRenderer>();
        // Night and dawn get empty sprite lists, which the last check relies on.
        Add<WorldCloudManager>("Clouds", w => {
            w._clouds = new List<ParallaxRenderer> { cloud };
            w._dawnSprites = new List<Sprite>();
            w._daySprites = new List<Sprite> { day };
            w._duskSprites = new List<Sprite> { dusk };
            w._nightSprites = new List<Sprite>();
        });
        SpriteRenderer renderer = cloud.SpriteRenderer;

        // Fifteen frames, half a second, leave the day cloud halfway through its fade-in; at 35
        // frames it is fully shown.
        EngineLoop.Run(15);
        Assert.Same(day, renderer.sprite);
        Assert.InRange(renderer.color.a, 0.3f, 0.7f);
        EngineLoop.Run(20);
        Assert.Equal(1f, renderer.color.a);

        // Ten game hours on, dusk: the day cloud fades out, the dusk one in.
        Frame(600f);
        // Day starts at 8 and dusk at 18, so ten game hours take the clock from day into dusk.
        EngineLoop.Run(1);
        Assert.Equal(TimeOfDay.Dusk, pond.GetCurrentTimeOfDay());
        EngineLoop.Run(15);
        // Halfway through the fade-out the old sprite still shows; the dusk sprite is swapped in
        // by 45 frames, and it has faded fully in by 75.
        Assert.Same(day, renderer.sprite);
        Assert.InRange(renderer.color.a, 0.3f, 0.7f);
        EngineLoop.Run(30);
        Assert.Same(dusk, renderer.sprite);
        EngineLoop.Run(30);
        Assert.Equal(1f, renderer.color.a);

        // Night has no sprites: the cloud fades out and stays out.
        Frame(240f);
        // Four more game hours reach 22:00, night; with no night sprites the cloud only fades out.
        EngineLoop.Run(90);
        Assert.Equal(TimeOfDay.Night, pond.GetCurrentTimeOfDay());
        Assert.True(renderer.color.a < 0.01f);
    }

    [Fact]
    public void TimersCountDownAndSchedulesShowStartsEndsAndEnded()
    {
        Boot();
        // The timers count down on unscaled time toward a point 90.5 seconds ahead.
        float end = Time.unscaledTime + 90.5f;
        var builder = Add<WidgetTimer>("timer", t => t.Setup(() => end - Time.unscaledTime, TimeFormatStyle.Builder, 1f, new LocalizedText("Left: "), new LocalizedText("Over"))).GetComponent<TextMeshProUGUI>();
        var racing = Add<WidgetTimer>("racing", t => t.Setup(() => end - Time.unscaledTime, TimeFormatStyle.Racing, 1f, LocalizedText.Empty, new LocalizedText("Over"))).GetComponent<TextMeshProUGUI>();

        // Builder style drops the half second and reads 1m 30s, while racing style reads 01:31.
        Assert.Equal("Left: 1m 30s", builder.text);
        Assert.Equal("01:31", racing.text);
        EngineLoop.Run(20);
        // With a one-second refresh the text is not redrawn after 20 frames; at 35 frames, 89.33
        // seconds are left and it reads 1m 29s.
        Assert.Equal("Left: 1m 30s", builder.text);
        EngineLoop.Run(15);
        Assert.Equal("Left: 1m 29s", builder.text);
        // 91 seconds of frames run past the end, after which both timers show the ended text.
        EngineLoop.Run(30 * 91);
        Assert.Equal("Over", builder.text);
        Assert.Equal("Over", racing.text);

        DateTime now = DateTime.UtcNow;
        // Leftover seconds are dropped and a zero minute part is left out, giving 2h; the end date
        // plays no part before the start.
        Assert.Equal("Starts in 2h", Schedule(now.AddHours(2).AddSeconds(30), now.AddDays(1)).text);
        Assert.Equal("Ends in 3h 5m", Schedule(now.AddHours(-1), now.AddHours(3).AddMinutes(5).AddSeconds(30)).text);
        // Ended two hours and five minutes ago shows only the hours.
        Assert.Equal("Ended 2h ago", Schedule(now.AddDays(-3), now.AddHours(-2).AddMinutes(-5)).text);
    }

    private static TextMeshProUGUI Schedule(DateTime start, DateTime end)
    {
        return Add<WidgetTimerSchedule>("schedule", s => s.Setup(new ScheduledEvent(start, end))).GetComponent<TextMeshProUGUI>();
    }

    [Fact]
    public void AScheduleRefreshesEachSecondAndTurnsActiveWhenItStarts()
    {
        Boot();
        // Schedules read DateTime.UtcNow rather than the frame clock, so the start is only one
        // real second away.
        TextMeshProUGUI text = Schedule(DateTime.UtcNow.AddSeconds(1), DateTime.UtcNow.AddHours(1));
        Assert.StartsWith("Starts in", text.text);

        // A real sleep is needed to pass the start; 31 frames then cover the one-second refresh.
        System.Threading.Thread.Sleep(1100);
        EngineLoop.Run(31);
        // The end was one hour after setup, and a little over a second has passed, so it reads 59
        // minutes.
        Assert.StartsWith("Ends in 59m", text.text);
    }

    [Fact]
    public void ImagesComeFromPrefabsOrUrlsAndElseThePlaceholder()
    {
        Boot();
        Assert.NotNull(ImageHelper.CreateImage("iconFishRegular").GetComponent<Image>());
        // A missing prefab gives a placeholder clone by default, and nothing when FailMode.nothing
        // is asked for.
        Assert.Equal("placeholder(Clone)", ImageHelper.CreateImage("iconNope").name);
        Assert.Null(ImageHelper.CreateImage("iconNope", ImageHelper.FailMode.nothing));

        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 4, 0, 0, 0, 3, 8, 6, 0, 0, 0 };
        // The local HTTP table answers this address with status 200 and these bytes; any other
        // address is not served.
        LocalHttp.HttpTable.Set("https://pics.example/a.png", 200, png);
        var image = ImageHelper.CreateImageFromUrl("https://pics.example/a.png").GetComponent<Image>();
        var failed = ImageHelper.CreateImageFromUrl("https://pics.example/gone.png").GetComponent<Image>();
        // A URL image starts with no sprite; the sprite is set only once the download completes,
        // within ten frames.
        Assert.Null(image.sprite);
        EngineLoop.Run(10);
        Assert.Equal(new Vector2(4, 3), new Vector2(image.sprite.texture.width, image.sprite.texture.height));
        // A failed download leaves the sprite null.
        Assert.Null(failed.sprite);
    }

    [Fact]
    public void InlineSpritesHaveTheirIndexAndAnimatedSpritesShowOneAtATime()
    {
        Boot();
        Assert.Equal("<sprite=6>", InlineSpriteHelper.GetTMProSprite(LootDatabase.LOOT_COIN_ID));
        Assert.Equal("<sprite=35>", InlineSpriteHelper.GetTMProSprite("world7"));
        // An unknown id falls back to sprite index 0.
        Assert.Equal("<sprite=0>", InlineSpriteHelper.GetTMProSprite("nope"));

        GameObject[] frames = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        // A speed of 10 is set on three frame objects; only one of them is active at any time.
        Add<AnimatedSprite>("anim", a => { a._sprites = frames.Select(f => f.transform).ToArray(); a.SetSpeed(10f); });
        string shown = "";
        for (int i = 0; i < 8; i++)
        {
            // Each sample is taken before its frame runs, so the first one comes before Start.
            shown += Array.FindIndex(frames, f => f.activeSelf);
            Assert.Single(frames, f => f.activeSelf);
            EngineLoop.Run(1);
        }
        // Each sprite, the first too, shows three frames of a thirtieth of a second after Start,
        // then the next one.
        Assert.Equal("00001112", shown);
    }

    [Fact]
    public void GridAutoSpaceSpreadsTheActiveCellsOverTheWidth()
    {
        Boot();
        // The grid is 500 wide and its size is set before it wakes.
        GridAutoSpace grid = Add<GridAutoSpace>("grid", g => g.GetComponent<RectTransform>().sizeDelta = new Vector2(500f, 100f));
        GridLayoutGroup layout = grid.GetComponent<GridLayoutGroup>();
        for (int i = 0; i < 3; i++)
        {
            new GameObject("cell" + i).AddComponent<RectTransform>().SetParent(grid.transform, false);
        }
        EngineLoop.Run(2);
        // Both checks fit spacing = (500 - n x 100) / (n + 1) for n active cells 100 wide: 50 for
        // three, 100 for two.
        Assert.Equal(50f, layout.spacing.x);

        // Two active cells out of four spread over two columns.
        grid.transform.GetChild(0).gameObject.SetActive(false);
        // An inactive child is added as well, and it does not count as a column.
        GameObject off = new GameObject("off");
        off.SetActive(false);
        off.transform.SetParent(grid.transform, false);
        // No frame runs first, so the spacing follows the children's changes at once.
        Assert.Equal(100f, layout.spacing.x);
    }

    [Fact]
    public void ACollisionSendsTheOtherEntityFirst()
    {
        Boot();
        List<Message> messages = new List<Message>();
        GameEvents.MessageEvent += messages.Add;
        FishEntity fish = new GameObject("fish").AddComponent<FishEntity>();
        HookEntity hook = new GameObject("hook").AddComponent<HookEntity>();
        GameObject part = new GameObject("part");
        part.transform.SetParent(hook.transform, false);
        var dispatcher = fish.gameObject.AddComponent<Collision2DDispatcher>();
        // The dispatcher sits on the fish and reports for it.
        dispatcher.Setup(fish);

        // What physics sends when the hook's collider touches the fish.
        Collision2D collision = new Collision2D();
        // Collision2D's collider property is set by reflection to a collider on a child of the
        // hook.
        typeof(Collision2D).GetProperty("collider").SetValue(collision, part.AddComponent<Collider2D>());
        // OnCollisionEnter2D is private, so it is invoked by reflection with the collision, as
        // physics would.
        typeof(Collision2DDispatcher).GetMethod("OnCollisionEnter2D", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dispatcher, new object[] { collision });

        MessageEntityCollision message = Assert.IsType<MessageEntityCollision>(messages.Single());
        // The sender is found through the collider's parent, the hook, and the message goes to the
        // dispatcher's own fish.
        Assert.Same(hook, message.From);
        Assert.Same(fish, message.To);
    }

    [Fact]
    public void SpawnedCoinsFlyToTheVacuumPointAndAreCollected()
    {
        Boot();
        // The vacuum point is where spawned coins fly to.
        new GameObject("vacuum").AddComponent<LootVacuumPoint>().transform.position = new Vector3(5f, 5f, 0f);
        int collected = 0;
        GameEvents.LootCollectedEvent += id => collected++;
        LootSpawner spawner = LootSpawner.Create(LootDatabase.LOOT_COIN_ID);
        Func<int> canvases = () => EngineLoop.Roots.Count(r => r.GetComponent<MenuCanvas>() != null);
        int before = canvases();

        spawner.Trigger(100);
        EngineLoop.Run(3);
        // While the coins are in flight, one extra MenuCanvas root exists.
        Assert.Equal(before + 1, canvases());
        EngineLoop.Run(300);
        // An amount of 100 gives ten collected pickups, and once they are collected the extra
        // canvas is gone.
        Assert.Equal(10, collected);
        Assert.Equal(before, canvases());

        // Nothing to spawn, or a loot it does not spawn: no pickups and no canvas left over.
        spawner.Trigger(0);
        spawner.SetLootId(LootDatabase.LOOT_XP_ID);
        spawner.Trigger(50);
        EngineLoop.Run(30);
        // An amount of 0, and XP loot after SetLootId, spawn nothing: the count stays at ten and
        // no canvas is added.
        Assert.Equal(before, canvases());
        Assert.Equal(10, collected);
    }
}
