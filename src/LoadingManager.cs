using UnityEngine;

/// <summary>
/// Opens the menus, a game session or an aquarium visit.
/// </summary>
public class LoadingManager : AutoSingleton<LoadingManager>
{
    private GameObject _cheats;

    public void Load(LoadConfig config)
    {
        // A scene change: the popups and the cheats page go with the scene.
        PopupManager.Instance.Clear();
        Destroy(_cheats);

        if (config is LoadConfigMenu)
        {
            // The world page is the only one.
            GameManager.Leave();
            MenuManager.Instance.Clear();
            MenuManager.Instance.Push(MenuContent.Create(ContentWorlds.Create()));
            GameEvents.OnMainMenuShown();
        }
        else if (config is LoadConfigGame)
        {
            MenuManager.Instance.Clear();
            GameManager.StartGame(((LoadConfigGame)config).GameConfig);
        }
        else if (config is LoadConfigAquarium)
        {
            LoadAquarium((LoadConfigAquarium)config);
        }
        else
        {
            Debug.LogWarning("Cannot load " + config);
        }
    }

    /// <summary>
    /// The cheats page is a scene of its own, in place of the menus until the next load.
    /// </summary>
    public void LoadCheats()
    {
        PopupManager.Instance.Clear();
        MenuManager.Instance.Clear();
        _cheats = Instantiate(Resources.Load(typeof(MenuCheats).ToString())) as GameObject;
    }

    /// <summary>
    /// The aquarium has no scene of its own here: its owner's name and its fish, one a line, show
    /// in a message over the open screen.
    /// </summary>
    private void LoadAquarium(LoadConfigAquarium config)
    {
        LocalizedText fish = new LocalizedText();
        fish.Separator = "\n";
        if (config.Aquarium != null)
        {
            foreach (FishProfile fp in config.Aquarium.Fish)
            {
                fish.Add(fp.Config.GetName());
            }
        }
        PopupManager.Instance.Push(PopupMessage.Create(config.OwnerDisplayName, fish));
    }
}
