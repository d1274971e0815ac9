/*
 * Fills a catch or fish-detail panel either from a caught fish's profile or from a species config
 * alone, showing unknown placeholders for anything the player has not recorded. Setup(FishProfile)
 * first runs the config path and then overwrites its placeholders with the profile's own price,
 * XP, length, power, rating and bait. Each optional child widget is null-checked, so one prefab
 * can leave out any of them. The stamp effect and length animation read the profile stored by the
 * last profile setup, so they do nothing until that setup has run.
 */
using System.Collections;
using UnityEngine;

public class WidgetCatch : MonoBehaviour
{
    [SerializeField]
    private GameObject _animation;

    [SerializeField]
    private TMPro.TextMeshProUGUI _fishDefense;

    [SerializeField]
    private WidgetFishPowerRange _powerText;

    [SerializeField]
    private WidgetLocalizedText _lengthText;

    [SerializeField]
    private TMPro.TextMeshProUGUI _xpText;

    [SerializeField]
    private WidgetFish _fish;

    [SerializeField]
    private WidgetFishAnimated _fishAnimated;

    [SerializeField]
    private TMPro.TextMeshProUGUI _value;

    [SerializeField]
    private WidgetRarity _rarityPanel;

    [SerializeField]
    private WidgetFishRarity _rarity;

    [SerializeField]
    private WidgetRating _rating;

    [SerializeField]
    private WidgetLocalizedText _bait;

    [SerializeField]
    private WidgetLocalizedText _location;

    private FishProfile _fishProfile;

    public GameObject Animation => _animation;

    public void Setup(FishProfile fishProfile)
    {
        // Stored before the config pass because ShowStampEffect and LengthAnimationCR later read
        // it.
        _fishProfile = fishProfile;
        // The config pass must run first; the lines below replace its "txt_unknown" length, bait
        // and power range and undo its rating hiding and SetAnimated(false).
        Setup(fishProfile.Config);

        if (_value != null)
        {
            _value.text = fishProfile.GetSellingPrice().Amount.ToString();
        }

        if (_xpText != null)
        {
            _xpText.text = fishProfile.GetXP().ToString();
        }

        if (_lengthText != null)
        {
            _lengthText.SetTextId(UnitUtil.GetFormattedLength(fishProfile.GetLength()));
        }

        if (_fishDefense != null)
        {
            _fishDefense.text = fishProfile.GetFishPower().ToString();
        }

        Rating rating = fishProfile.GetRating();
        if (_rating != null)
        {
            _rating.Setup(rating);
            _rating.gameObject.SetActive(true);
        }

        if (_powerText != null)
        {
            // The single-value power overload replaces the min/max range the config pass may have
            // set.
            _powerText.Setup(fishProfile.GetFishPower());
        }

        if (_bait != null)
        {
            _bait.SetText(_fishProfile.Config.Species.FavFood.GetCompactDescription());
        }

        if (_fishAnimated != null)
        {
            _fishAnimated.Setup(fishProfile);
        }

        if (_rarity != null)
        {
            _rarity.gameObject.SetActive(true);
            _rarity.Setup(fishProfile.Config.Rarity);
        }

        // Switches to the animated visual, reversing the static one the config pass left showing.
        SetAnimated(true);
    }

    public void Setup(FishConfig fishConfig)
    {
        // The player's fish book lookup comes back null for an unrecorded species; every branch
        // below tests it and falls back to "txt_unknown" or an empty power display.
        FishProfile profile = Player.Current.FishBook.GetFishEncounter(fishConfig.Id);

        if (_rarityPanel != null)
        {
            _rarityPanel.Setup(fishConfig.Rarity);
        }

        if (_rarity != null)
        {
            _rarity.Setup(fishConfig.Rarity);
        }

        if (_bait != null)
        {
            if (profile != null)
            {
                _bait.SetText(profile.Config.Species.FavFood.GetCompactDescription());
            }
            else
            {
                _bait.SetTextId("txt_unknown");
            }
        }

        if (_powerText != null)
        {
            if (profile != null)
            {
                int min = profile.Config.GetFishPowerMin();
                // The range runs from the species' minimum power to the recorded fish's power, so
                // the upper bound comes from the encounter rather than the config.
                int max = profile.GetFishPower();
                _powerText.Setup(min, max);
            }
            else
            {
                _powerText.Setup();
            }
        }

        if (_lengthText != null)
        {
            // Length is always unknown on this path; only the profile overload fills it in.
            _lengthText.SetTextId("txt_unknown");
        }

        if (_location != null)
        {
            // Names are joined with " / ", so locations A and B read "A / B"; invalid location ids
            // are skipped, and an empty list yields empty text.
            LocalizedText locationTxt = new LocalizedText
            {
                Separator = " / "
            };

            foreach (string locationId in fishConfig.LocationIds)
            {
                var location = Databases.LocationDB.GetLocationConfig(locationId);
                if (location.IsValid())
                {
                    locationTxt.Add(location.GetName());
                }
            }

            _location.SetText(locationTxt);
        }

        if (_fish != null)
        {
            _fish.Setup(fishConfig);
        }

        if (_fishAnimated != null)
        {
            _fishAnimated.Setup(fishConfig);
        }

        if (_rating != null)
        {
            // Ratings belong to one caught fish, so a species-only view hides the rating widget.
            _rating.gameObject.SetActive(false);
        }

        SetAnimated(false);
    }

    /// <summary>
    /// Exactly one of the static and animated fish visuals is active, when both exist.
    /// </summary>
    public void SetAnimated(bool animated)
    {
        if (_fish != null)
        {
            _fish.gameObject.SetActive(!animated);
        }

        if (_fishAnimated != null)
        {
            _fishAnimated.gameObject.SetActive(animated);
        }
    }

    public void SetFishLocked(bool locked)
    {
        if (_fish != null)
        {
            _fish.SetLock(locked);
        }
    }

    public void SetFishScale(float scale)
    {
        if (_fishAnimated != null)
        {
            _fishAnimated.SetScale(scale);
        }
    }

    public void SetFishAutoScale(bool autoscale)
    {
        if (_fishAnimated != null)
        {
            _fishAnimated.SetAutoScale(autoscale);
        }
    }

    /// <summary>
    /// Plays only when a profile is set and the rating widget exists.
    /// </summary>
    public void ShowStampEffect()
    {
        if (_fishProfile != null)
        {
            if (_rating)
            {
                Transform fx = PrefabSingleton<GameSpecialFXManager>.Instance.PlayRatingStampFX(transform, _fishProfile.GetRating());

                if (fx != null)
                {
                    fx.position = _rating.transform.position;
                    // Placed at the rating widget, then shifted one unit along negative z.
                    fx.position += Vector3.back;
                }
            }
        }
    }

    public void ShowLengthAnimation()
    {
        StartCoroutine(LengthAnimationCR());
    }

    /// <summary>
    /// Over 0.25 s of real time the shown length climbs from 0 toward the final value; for length
    /// 40 at the halfway point Value01 is 0.5 and the text shows 20.
    /// </summary>
    private IEnumerator LengthAnimationCR()
    {
        if (_lengthText != null && _fishProfile != null)
        {
            var delay = new RealtimeDuration(0.25f);
            var length = _fishProfile.GetLength();
            while (!delay.IsDone())
            {
                _lengthText.SetTextId(UnitUtil.GetFormattedLength(Mathf.Lerp(0, length, delay.Value01())));
                yield return null;
            }

            // The loop can end before the fraction reaches 1, so the exact final length is written
            // once more.
            _lengthText.SetTextId(UnitUtil.GetFormattedLength(length));
        }
    }

    public void Refresh()
    {
        if (_fishAnimated != null)
        {
            _fishAnimated.Refresh();
        }

        // Only when the root object has a MenuCanvas, every nested Canvas is given that canvas's
        // order plus one; a menu at order 10 puts these canvases at 11.
        MenuCanvas menuCanvas = transform.root.GetComponent<MenuCanvas>();

        if (menuCanvas != null)
        {
            Canvas[] canvasItems = GetComponentsInChildren<Canvas>();
            foreach (Canvas canvas in canvasItems)
            {
                canvas.sortingOrder = menuCanvas.Canvas.sortingOrder + 1;
            }
        }
    }
}
