/*
 * Shows one friend row with name, picture, time since last login, progression stars, mute toggle
 * and invite-ladder reward, and offers muting, removal, stats and aquarium visits. Create or
 * CreateCompact instantiates a prefab and calls Setup, which looks up the friend's invite entry
 * and then runs Refresh to fill each wired component. Stats and aquarium requests share one flow:
 * a blocking mask is added, a pending action is stored, and public data is requested. The download
 * event for this friend then parses the profile, runs the action once and removes the mask. While
 * enabled, the row also redraws its progress whenever friend leaderboards update.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class WidgetFriend : MonoBehaviour
{
    #region Components
    [SerializeField]
    private Image _visual;
    [SerializeField]
    private RectTransform _progress;
    [SerializeField]
    private TextMeshProUGUI _name;
    [SerializeField]
    private WidgetLocalizedText _lastTimePlayed;
    [SerializeField]
    private WidgetLocalizedText _stars;
    [SerializeField]
    private WidgetButtonToggle _muteToggle;

    [SerializeField]
    private GameObject _buttonsPanel;
    [SerializeField]
    private WidgetButton _rewardButton;
    [SerializeField]
    private RectTransform _rewardSpace;

    /// <summary>
    /// Filled from the friend's public profile JSON each time a matching download arrives; the
    /// aquarium view reads it.
    /// </summary>
    public Player _publicProfile;

    private WidgetMask _mask;
    /// <summary>
    /// Pending action for the next matching public-data download. LoadFriendStats or
    /// LoadFriendsAquarium sets it, and it is cleared after it runs or when a download fails, so it
    /// fires at most once per request.
    /// </summary>
    private Action _onPublicDataDownloaded;
    #endregion

    #region Members
    /// <summary>
    /// Invite-ladder entry for this friend, looked up in Setup. It is null when the player's
    /// invites hold none for this id, and then Refresh only logs a warning.
    /// </summary>
    private InviteLadderEntry _inviteEntry;
    #endregion

    #region Properties
    public ValnevexFriend Friend { get; private set; }
    #endregion

    #region API

    public static WidgetFriend CreateCompact(ValnevexFriend friend)
    {
        // Instantiates the compact prefab from Resources, while Create loads the prefab named
        // after this type; both return the configured component.
        return (Instantiate(Resources.Load("WidgetFriendCompact")) as GameObject).GetComponent<WidgetFriend>().Setup(friend);
    }

    public static WidgetFriend Create(ValnevexFriend friend)
    {
        return (Instantiate(Resources.Load(typeof(WidgetFriend).ToString())) as GameObject).GetComponent<WidgetFriend>().Setup(friend);
    }

    public WidgetFriend Setup(ValnevexFriend friend)
    {
        Friend = friend;
        // Friend must be assigned before this lookup and before Refresh, as both read it.
        _inviteEntry = Player.Current.Invites.FindEntry(Friend.ValnevexId);
        Refresh();
        return this;
    }

    void OnEnable()
    {
        // Paired with OnDisable, so a disabled row ignores downloads and leaderboard updates.
        SystemEvents.SocialFriendsPublicDataDownloadedEvent += OnPublicDataDownloaded;
        SystemEvents.SocialFriendsPublicDataDownloadFailedEvent += OnPublicDataDownloadFailed;
        SystemEvents.LeaderboardFriendsUpdatedEvent += OnLeaderboardsUpdated;
    }

    void OnDisable()
    {
        SystemEvents.SocialFriendsPublicDataDownloadedEvent -= OnPublicDataDownloaded;
        SystemEvents.SocialFriendsPublicDataDownloadFailedEvent -= OnPublicDataDownloadFailed;
        SystemEvents.LeaderboardFriendsUpdatedEvent -= OnLeaderboardsUpdated;
    }

    private void Refresh()
    {
        // The toggle is on when the friend is not blocked.
        if (_muteToggle != null)
            _muteToggle.Setup(!Friend.IsBlocked);

        if (_name != null)
            _name.text = Friend.GetDisplayName();

        if (_visual != null)
            ImageHelper.CreateImageFromUrl(Friend.PictureUrl, _visual);

        if (_lastTimePlayed != null)
        {
            // Seconds since the friend's last login in UTC; a login 90 minutes ago gives 5400.
            float elapsedTime = (float)(DateTime.UtcNow - Friend.LastLoginTime).TotalSeconds;
            _lastTimePlayed.SetTextId("txt_friendsLastLogin", new LocalizedText("txt_otherAgo", TimeUtil.FormatBuilder(elapsedTime, 1)));
        }

        if(_progress != null)
        {
            // The progression leaderboard is fetched on every refresh; a null result reaches
            // RefreshProgress, which then hides the bar.
            RefreshProgress(AutoSingleton<SocialManager>.Instance.Leaderboards.GetFriendsLeaderboard(LeaderboardType.progression.ToString(), true));
        }

        if (_inviteEntry != null)
        {
            if (_rewardButton != null)
            {
                // The reward button shows only while the entry is ready to claim.
                _rewardButton.gameObject.SetActive(_inviteEntry.State == LadderRewardState.ready);

                if (_rewardSpace != null)
                {
                    // Old reward views are destroyed first, so repeated refreshes, such as the one
                    // after RedeemReward, do not stack copies.
                    foreach (Transform view in _rewardSpace.transform) { Destroy(view.gameObject); }
                    IReward reward = RewardFactory.Create(_inviteEntry.RewardId);
                    GameObject rewardView = reward.GetExtendedView();
                    rewardView.transform.SetParent(_rewardSpace.transform, false);
                }
            }
            
            if (_buttonsPanel != null)
            {
                // The buttons panel appears only once the reward is redeemed; in any other state
                // except ready, both it and the reward button stay hidden.
                _buttonsPanel.SetActive(_inviteEntry.State == LadderRewardState.redeemed);
            }
        }
        else
        {
            Debug.LogWarning("No invite entry: " + Friend.GetDisplayName());
        }
    }

    private void RefreshProgress(Leaderboard leaderboard)
    {
        LeaderboardEntry entry = null;

        // Updates for other leaderboards return early and leave the bar and stars as they were; a
        // null leaderboard falls through and hides the bar.
        if(leaderboard != null && leaderboard.LeaderboardId != LeaderboardType.progression.ToString())
            return;
        if(leaderboard != null && leaderboard.LeaderboardId == LeaderboardType.progression.ToString())
        {
            // Entries are matched by id; with no match, the stars text is left unchanged.
            entry = leaderboard.Entries.Find(l => l.ValnevexId == Friend.ValnevexId);

            if(entry != null && _stars != null)
            {
                _stars.SetText(new LocalizedText("{0}{1}", entry.Score, InlineSpriteHelper.GetTMProSprite(LootDatabase.LOOT_STAR_ID)));
            }
        }

        // The progress bar hides when the friend has no progression entry.
        if (_progress != null)
            _progress.gameObject.SetActive(entry != null);
    }

    public void ToggleMute()
    {
        // Unblocking passes Refresh as a callback so the toggle redraws; blocking passes none, so
        // this row is not refreshed from here.
        if(Friend.IsBlocked == true)
        {
            AutoSingleton<SocialManager>.Instance.Friends.UnBlockFriend(Friend.ValnevexId, null, Refresh);
        }
        else
        {
            AutoSingleton<SocialManager>.Instance.Friends.BlockFriend(Friend.ValnevexId);
        }
    }

    public void Unfriend()
    {
        // Runs only when the player confirms; the removal callback refreshes this row.
        Action action = () =>
        {
            AutoSingleton<SocialManager>.Instance.Friends.RemoveFriend(Friend.ValnevexId, null, () => { Refresh(); });
        };

        Popup popup = PopupMessage.Create(
            "txt_popupFriendsRemoveTitle",
            new LocalizedText("txt_popupFriendsRemoveMessage", Friend.GetDisplayName()),
            "txt_no", () => { AutoSingleton<PopupManager>.Instance.Pop(); },
            "txt_yes", action);
        AutoSingleton<PopupManager>.Instance.Push(popup);
    }

    public void LoadFriendStats()
    {
        AddMask();

        _onPublicDataDownloaded = ShowFriendStats;
        AutoSingleton<SocialManager>.Instance.Friends.RetrieveFriendPublicData(Friend);
    }

    public void LoadFriendsAquarium()
    {
        AddMask();

        _onPublicDataDownloaded = ShowFriendsAquarium;
        AutoSingleton<SocialManager>.Instance.Friends.RetrieveFriendPublicData(Friend);
    }

    private void AddMask()
    {
        // A mask is created only when none exists, so a second request while one is pending reuses
        // it. It sits under the root of this widget's hierarchy and holds a loading wheel.
        if (_mask == null)
        {
            _mask = WidgetMask.Create(transform.root, true);
            WidgetLoadingWheel loadingWheel = WidgetLoadingWheel.Create();
            loadingWheel.transform.SetParent(_mask.transform, false);
            _mask.Show();
        }
    }

    private void RemoveMask()
    {
        if (_mask != null)
        {
            Destroy(_mask.gameObject);
            // Clearing the reference lets the next request create a fresh mask.
            _mask = null;
        }
    }

    private void OnPublicDataDownloaded(ValnevexFriend friend)
    {
        // The event fires for every friend's download, so only the one matching this row is
        // handled; the others leave the mask and pending action untouched.
        if (Friend.ValnevexId == friend.ValnevexId) 
        {
            // The profile is parsed even when no action is pending.
            _publicProfile = Player.FromPublicData(MiniJsonExtensions.hashtableFromJson(friend.PublicProfileData));

            if (_onPublicDataDownloaded != null)
            {
                _onPublicDataDownloaded();
                _onPublicDataDownloaded = null;
            }

            RemoveMask();
        }
    }

    private void OnPublicDataDownloadFailed(string error)
    {
        // The failure carries only an error string. Any row with a pending action reacts by
        // showing the error popup, dropping the action and removing its mask.
        if (_onPublicDataDownloaded != null)
        {
            Debug.LogWarning("Failed to download public data : " + error);
            AutoSingleton<PopupManager>.Instance.Push(PopupMessage.Create("txt_popupFriendsErrorTitle", new LocalizedText("txt_popupFriendsErrorDescr")));
            _onPublicDataDownloaded = null;

            RemoveMask();
        }
    }

    private void OnLeaderboardsUpdated(Leaderboard leaderboard)
    {
        RefreshProgress(leaderboard);
    }

    private void ShowFriendStats()
    {
        AutoSingleton<MenuManager>.Instance.Push(MenuContent.Create(ContentPlayer.Create(Friend)));
    }

    private void ShowFriendsAquarium()
    {
        // Skips loading when parsing produced no profile.
        if (_publicProfile != null)
        {
            // Loads the main aquarium from the friend's public profile, labelled with the friend's
            // display name.
            AutoSingleton<LoadingManager>.Instance.Load(new LoadConfigAquarium(_publicProfile.Aquarium.GetMain(), Friend.GetDisplayName(), string.Empty));
        }
    }
    
    public void RedeemReward()
    {
        // Rows without an invite entry ignore the call. Otherwise the entry is redeemed and
        // Refresh redraws the reward and button states from it.
        if(_inviteEntry != null)
        {
            _inviteEntry.RedeemReward();
            Refresh();
        }
    }
    #endregion
}
