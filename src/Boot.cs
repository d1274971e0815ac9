using UnityEngine;

/// <summary>
/// The boot scene's script: loads the config tables and the saved player, starts the game's managers
/// and opens the worlds screen. The player is saved when the game pauses or quits.
/// </summary>
public class Boot : MonoBehaviour {

    void Start() {
        // The strings follow the device's language: French on a French device, English otherwise.
        LocalizationManager.Language = Application.systemLanguage == SystemLanguage.French ? Language.french : Language.english;
        Databases.Load();
        Player.LoadCurrent();
        new GameObject("CameraGUI").AddComponent<CameraGUI>();

        // The persistent managers the rest of the game relies on, created once.
        TimerManager timers = TimerManager.Instance;
        GlobalTimeManager clock = GlobalTimeManager.Instance;
        BackendManager backend = BackendManager.Instance;
        SocialManager social = SocialManager.Instance;
        NotificationManager notifications = NotificationManager.Instance;
        RewardManager rewards = RewardManager.Instance;
        MuseumManager museums = MuseumManager.Instance;
        BountiesManager bounties = BountiesManager.Instance;
        TournamentManager tournaments = TournamentManager.Instance;

        // One frame later, once the managers' Start has run.
        this.YieldAndExecute(() => LoadingManager.Instance.Load(new LoadConfigMenu(LoadConfigMenu.NextMenuPage.world)));
    }

    void OnApplicationPause(bool paused) {
        GameEvents.OnGamePaused(paused);
        if (paused) {
            Player.Current.Save();
        }
    }

    void OnApplicationQuit() {
        Player.Current.Save();
    }
}
