using UnityEngine;

/// <summary>
/// The game session: it exists only while a location is played.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public TimeOfDayManager TimeOfDayManager { get; private set; }

    public GameplayLocation Location { get; private set; }

    /// <summary>
    /// Leaves any running session, then opens the config's location.
    /// </summary>
    public static void StartGame(GameConfig config)
    {
        Leave();

        GameObject go = new GameObject(typeof(GameManager).ToString());
        go.AddComponent<GameManager>().Setup(new GameParams(config.Location));
    }

    /// <summary>
    /// Ends the running session, if any; listeners of the left event still see the location.
    /// </summary>
    public static void Leave()
    {
        if (IsCreated())
        {
            GameManager gm = Instance;
            GameEvents.OnGameplayLocationLeft(gm.Location);
            Destroy(gm.gameObject);
        }
    }

    private void Setup(GameParams gameParams)
    {
        TimeOfDayManager = gameObject.AddComponent<TimeOfDayManager>();
        TimeOfDayManager.Setup(gameParams);

        Location = GameplayLocation.Create(gameParams.Location, TimeOfDayManager);
        Location.transform.SetParent(transform, false);

        GameEvents.OnGameplayLocationLoaded(Location);
    }
}
