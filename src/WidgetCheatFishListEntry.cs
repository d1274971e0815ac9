/*
 * Cheat list entry that shows a species with a selectable rating and lets the tester spawn that
 * fish in the current location or catch it at once. Spawn and Catch each build a fresh FishProfile
 * from the config and the currently chosen rating.
 */
using UnityEngine;

public class WidgetCheatFishListEntry : WidgetFishListEntry
{
    [SerializeField]
    private WidgetRating _widgetRating;

    /// <summary>
    /// Starts at the enum's zero value until CycleRating changes it.
    /// </summary>
    private Rating _rating;

    public static WidgetCheatFishListEntry Create(FishConfig config)
    {
        // The prefab is loaded from Resources under the class's type name.
        GameObject go = Instantiate(Resources.Load(typeof(WidgetCheatFishListEntry).ToString())) as GameObject;
        return go.GetComponent<WidgetCheatFishListEntry>().Setup(config);
    }

    public WidgetCheatFishListEntry Setup(FishConfig fish)
    {
        FishConfig = fish;

        if (_widgetFish != null)
        {
            _widgetFish.Setup(FishConfig);
            // Forced unlocked so the fish is never shown as a silhouette here.
            _widgetFish.SetLock(false);
        }

        if (_title != null)
        {
            _title.SetTextId(FishConfig.GetName());
        }

        UpdateWidgetRating();

        return this;
    }

    private void UpdateWidgetRating()
    {
        if (_widgetRating != null)
        {
            _widgetRating.Setup(_rating);
        }
    }

    private FishProfile CreateFishProfile()
    {
        // The size factor comes from the chosen rating, and the timer length is drawn at random
        // between 180 and 240.
        return new FishProfile(FishConfig, FishFactory.FishGeneration.GenerateFactorFromRating(_rating), 1.0f, new Timer(Random.Range(180f, 240f)));
    }

    public void Spawn()
    {
        SpawnController spawner = Singleton<GameManager>.Instance.Location.GetSpawnController();
        // Nothing is spawned when the current location returns no spawn controller.
        if (spawner != null)
        {
            FishProfile profile = CreateFishProfile();
            spawner.SpawnFromProfile(profile);
        }
    }

    public void Catch()
    {
        FishEntity fish = FishFactory.CreateFish(CreateFishProfile());
        // The popup is closed before the catch message is sent, and the message carries null as
        // its first argument.
        AutoSingleton<PopupManager>.Instance.Pop();
        Message.Send(new MessageCatchedEntity(null, fish));
    }

    public void CycleRating()
    {
        int count = 5;
        int val = (int)_rating;
        // Steps the rating's integer value through 0 to 4 and wraps, so 4 becomes 0.
        val = (val + 1) % count;
        _rating = (Rating)val;

        UpdateWidgetRating();
    }
}
