/*
 * Card for one saved cloud identity, showing its linked social accounts, public id, star count and
 * cash, with buttons to switch to it or delete it. Create stores the profile, title and conflict
 * flag, and Start builds the view later from that stored data, so the setup must run before Start.
 * Use and Delete hand the profile to the backend manager and then raise the matching UnityEvent
 * for the owning screen.
 */
using UnityEngine;
using UnityEngine.Events;

public class WidgetCloudIdentity : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshProUGUI _facebookId;

    [SerializeField]
    private TMPro.TextMeshProUGUI _googlePlayId;

    [SerializeField]
    private TMPro.TextMeshProUGUI _gameCenterId;

    [SerializeField]
    private WidgetButton _btnUse;

    [SerializeField]
    private WidgetButton _btnDelete;

    [SerializeField]
    private WidgetLocalizedText _title;

    [SerializeField]
    private WidgetLocalizedText _id;

    [SerializeField]
    private WidgetLocalizedText _xp;

    [SerializeField]
    private WidgetLocalizedText _stars;

    [SerializeField]
    private WidgetInventory _cash;

    private UnityEvent _onUse;
    private UnityEvent _onDelete;
    private LocalizedText _localizedTitle;
    /// <summary>
    /// When true, the Use button is offered on the current identity and Delete is withheld on the
    /// others.
    /// </summary>
    private bool _conflict;

    /// <summary>
    /// Created lazily on first access, so listeners can be added at any time and Invoke never meets
    /// a null event.
    /// </summary>
    public UnityEvent OnUse
    {
        get
        {
            if (_onUse == null)
            {
                _onUse = new UnityEvent();
            }
            return _onUse;
        }
    }

    public UnityEvent OnDelete
    {
        get
        {
            if (_onDelete == null)
            {
                _onDelete = new UnityEvent();
            }
            return _onDelete;
        }
    }

    public ProfileIdentity Profile
    {
        get;
        private set;
    }

    public static WidgetCloudIdentity Create(ProfileIdentity profile, LocalizedText title, bool conflict)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetCloudIdentity).ToString())) as GameObject;
        return go.GetComponent<WidgetCloudIdentity>().Setup(profile, title, conflict);
    }

    private WidgetCloudIdentity Setup(ProfileIdentity profile, LocalizedText title, bool conflict)
    {
        Profile = profile;
        _localizedTitle = title;
        _conflict = conflict;
        return this;
    }

    private void Start()
    {
       
        if (_facebookId != null)
        {
            SetupUsername(_facebookId, 
                          AutoSingleton<SocialManager>.Instance.GetLoginService(SocialPlatformType.facebook), 
                          Profile.Identity.FacebookId);
        }

        if (_googlePlayId != null)
        {
            SetupUsername(_googlePlayId, 
                          AutoSingleton<SocialManager>.Instance.GetLoginService(SocialPlatformType.googlePlay), 
                          Profile.Identity.GoogleId);
        }

        if (_gameCenterId != null)
        {
            SetupUsername(_gameCenterId, 
                          AutoSingleton<SocialManager>.Instance.GetLoginService(SocialPlatformType.gameCenter), 
                          Profile.Identity.GameCenterId);
        }

        if (_id != null)
        {
            _id.SetTextId("txt_widgetCloudIdentityId", Profile.Identity.ValnevexCredentials.PublicId);
        }

        if (_title != null)
        {
            _title.SetText(_localizedTitle);
        }

        if (Profile.ProfileData != null)
        {
            Player player = Player.FromJsonData(Profile.ProfileData.PrivateData);

            // The card is treated as the active account when its public id equals the backend's
            // current credentials.
            bool current = Profile.Identity.ValnevexCredentials.PublicId == AutoSingleton<BackendManager>.Instance.Credentials.PublicId;
            if (current)
            {
                // The active account shows the live player state instead of the parsed saved data.
                player = Player.Current;
                _btnUse.gameObject.SetActive(_conflict);
                _btnDelete.gameObject.SetActive(false);
            }
            else
            {
                // Another account can be deleted only with valid credentials and no pending
                // conflict; the Use button keeps its prefab state on this path.
                _btnDelete.gameObject.SetActive(Profile.Identity.ValnevexCredentials.IsValid() && !_conflict);
            }

            RefreshProfile(player);
        }
        else
        {
            // Without saved data an empty table is parsed, so the stars and cash show whatever a
            // blank player holds.
            RefreshProfile(Player.FromJsonData(new System.Collections.Hashtable()));
            _btnDelete.gameObject.SetActive(false);
        }

    }

    private void RefreshProfile(Player player)
    {
        if (_stars != null)
        {
            _stars.SetTextId("txt_widgetCloudIdentityStars", 
                             InlineSpriteHelper.GetTMProSprite(LootDatabase.LOOT_STAR_ID),
                             player.Progress.GetGlobalProgressionCount());
        }

        if (_cash != null)
        {
            _cash.Setup(player.Loot.Get(LootDatabase.LOOT_CASH_ID));
        }
    }

    /// <summary>
    /// An empty id hides the row's parent object; otherwise the login service's user name is shown
    /// when it gives one, and the raw id is shown instead.
    /// </summary>
    private void SetupUsername(TMPro.TextMeshProUGUI txt, ISocialLogin login, string id)
    {
        bool visible = !string.IsNullOrEmpty(id);

        if (visible)
        {
            string displayName = id;

            if (login != null)
            {
                string userName = login.GetUserName(id);

                if (!string.IsNullOrEmpty(userName))
                {
                    displayName = userName;
                }
            }

            txt.text = displayName;
            
            // A gray label marks that no user name was found and the raw id is shown.
            if (displayName == id)
            {
                txt.color = GameSettings.Gray;
            }
            
        }
        else
        {
            txt.transform.parent.gameObject.SetActive(false);
        }
    }

    public void Use()
    {
        AutoSingleton<BackendManager>.Instance.SwitchIdentity(Profile);
        OnUse.Invoke();
    }

    public void Delete()
    {
        AutoSingleton<BackendManager>.Instance.Delete(Profile);
        OnDelete.Invoke();
    }
}
