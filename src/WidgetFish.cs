/*
 * Fish portrait widget that builds a menu visual for a species and shows its rarity, an optional
 * rating and a normal or bounty background. Config setup hides the rating and shows the
 * background, while profile setup shows the profile's rating. Both rebuild the visual through
 * SetupFish, which destroys the previous visual first.
 */
using UnityEngine;

public class WidgetFish : MonoBehaviour
{
    [SerializeField]
    private RectTransform _fishContainer;

    [SerializeField]
    private WidgetRarity _rarity;

    [SerializeField]
    private WidgetRating _rating;

    [SerializeField]
    private WidgetFishRarity _fishRarity;

    [SerializeField]
    private GameObject _fishBG;

    [SerializeField]
    private GameObject _bountyBG;

    private UnityEngine.UI.Image _imgFish;
    private RectTransform _fish;
    private Animator _animator;
    /// <summary>
    /// Chooses which background ShowBackground may show; only config setup sets it.
    /// </summary>
    private bool _isBounty;

    public FishProfile Profile
    {
        get;
        private set;
    }

    public FishConfig Config
    {
        get;
        private set;
    }
    public static WidgetFish Create(FishConfig config, bool isBounty = false)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetFish).ToString())) as GameObject;
        return go.GetComponent<WidgetFish>().Setup(config, isBounty);
    }

    public static WidgetFish Create(FishProfile fp)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetFish).ToString())) as GameObject;
        return go.GetComponent<WidgetFish>().Setup(fp);
    }

    public WidgetFish Setup(FishConfig fish, bool isBounty = false)
    {
        Config = fish;
        _isBounty = isBounty;

        if (_rating != null)
        {
            _rating.gameObject.SetActive(false);
        }

        ShowBackground(true);

        SetupFish(fish);

        return this;
    }

    public WidgetFish Setup(FishProfile fish)
    {
        Profile = fish;
        Config = fish.Config;

        // Profile setup leaves the background and bounty flag as they were.
        SetupRating(fish.GetRating());
        SetupFish(fish.Config);

        return this;
    }

    public void SetupRating(Rating rating)
    {
        if (_rating != null)
        {
            _rating.gameObject.SetActive(true);
            _rating.Setup(rating);
        }
    }

    public void SetupRarity(Rarity rarity)
    {
        if (_rarity != null)
        {
            _rarity.gameObject.SetActive(true);
            _rarity.Setup(rarity);
        }

        if (_fishRarity != null)
        {
            _fishRarity.gameObject.SetActive(true);
            _fishRarity.Setup(rarity);
        }
    }

    /// <summary>
    /// At most one background is active: the bounty one when the flag is set, otherwise the normal
    /// one.
    /// </summary>
    public void ShowBackground(bool visible)
    {
        if (_fishBG != null)
        {
            _fishBG.SetActive(visible && !_isBounty);
        }

        if (_bountyBG != null)
        {
            _bountyBG.SetActive(visible && _isBounty);
        }
    }

    private void SetupFish(FishConfig config)
    {
        // The old visual is destroyed first so repeated setups never stack visuals.
        if (_fish != null)
        {
            Destroy(_fish.gameObject);
            _fish = null;
        }

        // Rarity values are refreshed without changing visibility; SetupRarity also activates the
        // widgets.
        if (_rarity != null)
        {
            _rarity.Setup(config.Rarity);
        }

        if (_fishRarity != null)
        {
            _fishRarity.Setup(config.Rarity);
        }

        // With no container or an invalid config, the old visual is still removed but no new one
        // is made.
        if (_fishContainer != null && config.IsValid())
        {
            GameObject fish = FishFactory.CreateMenuFishVisual(config);
            // The visual is put on this widget's layer so it renders with the rest of the widget.
            fish.SetLayerRecursive(gameObject.layer);
            _imgFish = fish.GetComponent<UnityEngine.UI.Image>();
            _fish = fish.GetComponent<RectTransform>();
            _fish.SetParent(_fishContainer, false);
            _fish.localScale = Vector3.one;
        }
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void SetLock(bool locked)
    {
        if (_imgFish != null)
        {
            // Black tinting turns the fish into a silhouette, and white restores its normal
            // colors.
            _imgFish.color = locked ? Color.black : Color.white;
        }
    }

	public void Bounce()
	{
		if (_animator != null)
		{
			// Any pending Bounce trigger is cleared before it is set again, so only one is
			// pending.
			_animator.ResetTrigger("Bounce");
			_animator.SetTrigger("Bounce");
		}
	}
}
