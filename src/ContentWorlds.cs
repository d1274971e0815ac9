/*
 * Drives the world map screen: a pager with one page per world that has a menu prefab, plus
 * buttons that push other menus and popups. Start builds the pages and opens on the world of the
 * player's latest location. It then listens for page changes, which update the selected id and
 * raise the world-selected event. SetWorld and world unlock events move the pager to a world by
 * id. Both rely on Start having built the list, so that page index and list index match.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ContentWorlds : ContentMenu {

    // - Fields -

    [SerializeField] WidgetPager _pager;
    [SerializeField] TextMeshProUGUI _progress;

    /// <summary>
    /// Worlds that have a menu, in database order; list index equals pager page index. Stays null
    /// when no pager is assigned.
    /// </summary>
    List<WorldConfig> _worlds;
    string _worldSelected;
    
    // - Properties -

    public string SelectedWorldId { get { return !string.IsNullOrEmpty(_worldSelected) ? _worldSelected : "world0"; } }

    // - Class Methods -

    public static ContentWorlds Create() {
        GameObject go = (Instantiate(Resources.Load(typeof(ContentWorlds).ToString())) as GameObject);
        return go.GetComponent<ContentWorlds>();
    }

    // - Event callbacks -

    void Awake() {
        GameEvents.WorldUnlockedEvent += OnWorldUnlocked;
    }

    void OnDestroy() {
        GameEvents.WorldUnlockedEvent -= OnWorldUnlocked;
    }

    // - MonoBehaviour implementation -
    void Start() {
        if (_pager != null) {
            // Load all staged content (mini worlds); only those with a menu get a page, so page
            // indices are list indices.
            _worlds = new List<WorldConfig>(Databases.WorldDB.GetWorldConfigs());
            // Dropping menu-less worlds before pages are added is what keeps page indices equal to
            // list indices.
            _worlds.RemoveAll(w => w.GetMenu() == null);

            // Get latest location id unlocked
            string latestLocationId = Player.Current.Progress.GetLatestLocationId();
            // Stays Invalid when the player has no latest location id, so the location database is
            // not queried with an empty id.
            LocationConfig latestLocation = LocationConfig.Invalid;
            if (!string.IsNullOrEmpty(latestLocationId)) {
                latestLocation = Databases.LocationDB.GetLocationConfig(latestLocationId);
            }

            // Add entries
            int index = 0;
            foreach (WorldConfig wc in _worlds) {
                GameObject menu = wc.GetMenu();
                // Always true after the RemoveAll above. The index advances only when a page is
                // added, so it stays in step with the pager.
                if (menu != null) {
                    GameObject entry = Instantiate(menu);
                    _pager.Add(entry.AddComponent<WidgetPagerEntry>());
                    entry.transform.localScale = Vector3.one;

                    // Select unlocked world
                    if (latestLocation.WorldId == wc.Id) {
                        _pager.SetCurrentPage(index, false);
                        _worldSelected = wc.Id;
                    }

                    ++index;
				}
            }

            // Apply unlock we should have unlocked
            Player.Current.Progress.TryUnlockNextLocation();

            // Reference callback
            _pager.PageChangedEvent.AddListener(OnPageChanged);
        }
    }

    // - Methods -

    public void SetWorld(string worldId, bool moveTo) {
        // FindIndex returns -1 for an unknown id, which the range check below rejects with a
        // warning.
        int pageIndex = _worlds.FindIndex((w) => { return w.Id == worldId; });
        if (pageIndex >= 0 && pageIndex < _worlds.Count) {
            // Jump to selected page
            _pager.SetCurrentPage(pageIndex, moveTo);

            // Store selection
            _worldSelected = worldId;
        } else {
            Debug.LogWarning(string.Format("Unable to set content world index : {0})", worldId));
        }
    }
    
    // - Callbacks -
    void OnPageChanged(int page) {
        // Rejects page numbers outside the world list; for example, page 3 with three worlds is
        // ignored.
        if (page >= 0 && page < _worlds.Count) {
            _worldSelected = _worlds[page].Id;

			// Select new world
			GameEvents.OnWorldSelected(Databases.WorldDB.GetWorldConfig(_worldSelected));
        }
    }

    /// <summary>
    /// A newly unlocked world is scrolled to with moveTo set to true and becomes the selection.
    /// </summary>
    void OnWorldUnlocked(WorldConfig wc) {
        // New world unlocked, select it
        SetWorld(wc.Id, true);
    }

    // - Clicks -
    public void ShowLocation(string locationId) {
        // Only an unlocked location opens its fish list popup; a locked one only logs a warning.
        LocationConfig location = Databases.LocationDB.GetLocationConfig(locationId);
        if (Player.Current.Progress.IsLocationUnlocked(location)) {
            PopupManager.Instance.Push(PopupFishList.Create(location));
        } else {
            Debug.LogWarning("Location locked: " + locationId);
        }
    }

    /// <summary>
    /// Each Show method wraps freshly created content in a MenuContent and pushes it onto the menu
    /// stack.
    /// </summary>
    public void ShowShop() {
        MenuManager.Instance.Push(MenuContent.Create(ContentShop.Create()));
    }

    public void ShowGears() {
        MenuManager.Instance.Push(MenuContent.Create(ContentGears.Create()));
    }

    public void ShowFriends() {
        MenuManager.Instance.Push(MenuContent.Create(ContentFriends.Create()));
    }

    public void ShowTournaments() {
        MenuManager.Instance.Push(MenuContent.Create(ContentTournaments.Create()));
    }

    public void ShowMuseums() {
        MenuManager.Instance.Push(MenuContent.Create(ContentMuseums.Create()));
    }

    public void ShowQuests() {
        MenuManager.Instance.Push(MenuContent.Create(ContentQuests.Create()));
    }

    public void ShowPlayer() {
        MenuManager.Instance.Push(MenuContent.Create(ContentPlayer.Create()));
    }

    public void ShowRatingLeaderboard() {
        PopupManager.Instance.Push(PopupLeaderboardRating.Create());
    }

    public void ShowCredits() {
        PopupManager.Instance.Push(PopupCredits.Create());
    }

    public void ShowCheats() {
        LoadingManager.Instance.LoadCheats();
    }

    public void SignIn(string platform) {
        // A platform string that does not parse falls back to offline, which is then looked up
        // like any other platform.
        ISocialLogin login = SocialManager.Instance.GetLoginService(EnumUtil.Parse<SocialPlatformType>(platform, SocialPlatformType.offline));
        if (login != null) {
            login.Login(null, Debug.LogWarning);
        } else {
            Debug.LogWarning("Unknown sign-in: " + platform);
        }
    }

    public void ShowCloudIdentities() {
        PopupManager.Instance.Push(PopupCloudIdentities.Create(BackendManager.Instance.GetSignedInIdentities(), false));
    }
}
