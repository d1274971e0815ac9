/*
 * Builds the running location on a new GameObject and exposes its live fish, weather and clock.
 * Create adds this component and then runs Setup, which reads the current player's location
 * profile for the config's id. The saved weather seeds a LocationWeatherManager, and each saved
 * fish is respawned through a SpawnController; both are added to the same object. The
 * FishPopulation, Weather and LocalTime getters read those helpers live, and these are the values
 * LocationProfile.SaveLocationState copies. While enabled, the component turns mission completions
 * and fish book updates into popups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running location: its fish, weather and local time, restored from and saved to the
/// player's location profile.
/// </summary>
public class GameplayLocation : MonoBehaviour
{
    private SpawnController _spawnController;
    private LocationWeatherManager _weatherManager;
    private TimeOfDayManager _timeOfDay;

    public static GameplayLocation Create(LocationConfig config, TimeOfDayManager timeOfDay)
    {
        GameObject go = new GameObject(typeof(GameplayLocation).ToString());
        return go.AddComponent<GameplayLocation>().Setup(config, timeOfDay);
    }

    private GameplayLocation Setup(LocationConfig config, TimeOfDayManager timeOfDay)
    {
        Config = config;
        _timeOfDay = timeOfDay;
        _weatherManager = gameObject.AddComponent<LocationWeatherManager>().Setup(Player.Current.Locations.GetWeather(config.Id));
        _spawnController = gameObject.AddComponent<SpawnController>();

        // A copy: the profile hands out its stored list.
        foreach (FishProfile profile in new List<FishProfile>(Player.Current.Locations.GetFishPopulation(config.Id)))
        {
            _spawnController.SpawnFromProfile(profile);
        }

        return this;
    }

    public LocationConfig Config { get; private set; }

    public List<FishProfile> FishPopulation
    {
        get { return _spawnController.GetFishPopulation(); }
    }

    public WeatherState Weather
    {
        get { return _weatherManager.State; }
    }

    public DateTime LocalTime
    {
        get { return _timeOfDay.GetCurrentTime(); }
    }

    /// <summary>
    /// AddComponent enables the component at once, so these handlers are subscribed during Create,
    /// before Setup has set Config.
    /// </summary>
    private void OnEnable()
    {
        GameEvents.MissionCompletedEvent += OnMissionCompleted;
        GameEvents.FishBookFishUpdatedEvent += OnFishBookFishUpdated;
    }

    private void OnDisable()
    {
        // The events are static, so unsubscribing here keeps a disabled or destroyed location from
        // pushing popups.
        GameEvents.MissionCompletedEvent -= OnMissionCompleted;
        GameEvents.FishBookFishUpdatedEvent -= OnFishBookFishUpdated;
    }

    private void OnMissionCompleted(Mission mission)
    {
        PopupManager.Instance.Push(PopupLocationMission.Create(mission));
    }

    private void OnFishBookFishUpdated(FishProfile newProfile, FishProfile oldProfile)
    {
        FishBookConfig fishBook = Databases.FishBookDB.GetFishBookConfigForFish(newProfile.Config);
        // A fish with no fish book entry gets an invalid config, and no popup is shown for it.
        if (fishBook.IsValid())
        {
            PopupManager.Instance.Push(PopupFishbookCollection.Create(new MuseumCollection(fishBook, newProfile, oldProfile)));
        }
    }

    // - HUD buttons -

    public void ShowCheats()
    {
        PopupManager.Instance.Push(PopupInGameCheat.Create(Config, _weatherManager));
    }

    public void BackToMap()
    {
        LoadingManager.Instance.Load(new LoadConfigMenu(LoadConfigMenu.NextMenuPage.world));
    }

    public SpawnController GetSpawnController()
    {
        return _spawnController;
    }

    public LocationWeatherManager GetWeatherManager()
    {
        return _weatherManager;
    }
}
