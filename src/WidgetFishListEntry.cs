/*
 * Builds a fish list row either from a caught fish's profile or from a config for a fish not
 * caught yet; both paths store FishConfig, fill the fish image and call SetupTexts for the name
 * and length. The Create methods load the prefab named after this class from Resources and run the
 * matching Setup. ShowFish later opens the popup from the profile when there is one, otherwise
 * from the config.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// One row of a location's fish list: the fish, its name and the best length caught. A fish not
/// caught yet shows as a silhouette.
/// </summary>
public class WidgetFishListEntry : MonoBehaviour
{
    [SerializeField]
    protected WidgetFish _widgetFish;

    [SerializeField]
    protected WidgetLocalizedText _title;

    [SerializeField]
    private TextMeshProUGUI _length;

    /// <summary>
    /// Stays null on a row built by Create from a config; ShowFish uses that to pick which popup to
    /// build.
    /// </summary>
    private FishProfile _profile;

    public FishConfig FishConfig { get; protected set; }

    public static WidgetFishListEntry Create(FishProfile profile)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetFishListEntry).ToString())) as GameObject;
        return go.GetComponent<WidgetFishListEntry>().Setup(profile);
    }

    public static WidgetFishListEntry Create(FishConfig config)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetFishListEntry).ToString())) as GameObject;
        return go.GetComponent<WidgetFishListEntry>().Setup(config);
    }

    public WidgetFishListEntry Setup(FishProfile profile)
    {
        _profile = profile;
        // FishConfig must be set before SetupTexts runs, since the title is read from it.
        FishConfig = profile.Config;

        if (_widgetFish != null)
        {
            _widgetFish.Setup(profile);
        }
        // The shown length is the profile's length formatted by UnitUtil.
        SetupTexts(UnitUtil.GetFormattedLength(profile.GetLength()));

        return this;
    }

    public WidgetFishListEntry Setup(FishConfig config)
    {
        FishConfig = config;

        if (_widgetFish != null)
        {
            _widgetFish.Setup(config);
            // A config-only row shows the fish locked and a dash in place of the length.
            _widgetFish.SetLock(true);
        }
        SetupTexts("-");

        return this;
    }

    private void SetupTexts(string length)
    {
        if (_title != null)
        {
            _title.SetTextId(FishConfig.GetName());
        }

        if (_length != null)
        {
            _length.text = length;
        }
    }

    /// <summary>
    /// Opens the fish's popup over the list.
    /// </summary>
    public void ShowFish()
    {
        Popup popup = _profile != null ? PopupFish.Create(_profile) : PopupFish.Create(FishConfig);
        AutoSingleton<PopupManager>.Instance.Push(popup, PopupPriority.immediate);
    }
}
