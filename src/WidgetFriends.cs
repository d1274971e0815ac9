/*
 * Lists the player's friends as rows, most recent login first, then fills the remaining
 * invite-ladder slots with invite rows, and shows the player's friend code. Backend events drive
 * it: a loaded list rebuilds every row, and a load failure swaps the loading indicator for the
 * error view. Add and remove results show popups or drop a row, and a successful add records the
 * friend in the player's invites. Subscriptions are made in Awake and removed in OnDestroy, so
 * they last for the component's whole life, including while it is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WidgetFriends : MonoBehaviour
{
    #region Member
    [SerializeField]
    private ScrollRect _scrollRect;
    [SerializeField]
    private WidgetLocalizedText _friendCode;
    [SerializeField]
    private GameObject _loading;
    [SerializeField]
    private GameObject _error;
    [SerializeField]
    private bool _compact;

    /// <summary>
    /// Rows created by Refresh, kept so the next Refresh or a removal can destroy them.
    /// </summary>
    private List<WidgetFriend> _widgets;
    private List<WidgetFriendInvite> _inviteWidgets;
    #endregion

    #region Mono
    void Start()
    {
        // Start runs after Awake, so the lists and subscriptions already exist here. If friends
        // are not yet downloaded, the rows wait for the loaded event.
        _friendCode.SetTextId("txt_friendCode", AutoSingleton<BackendManager>.Instance.Credentials.PublicId);

        if (AutoSingleton<SocialManager>.Instance.Friends.HasDownloadedFriends())
        {
            Refresh(AutoSingleton<SocialManager>.Instance.Friends.GetFriends());
        }
    }

    void Awake()
    {
        _widgets = new List<WidgetFriend>();
        _inviteWidgets = new List<WidgetFriendInvite>();

        BackendEvents.FriendsValnevexLoadedEvent += OnFriendsLoaded;
        BackendEvents.FriendsValnevexLoadingFailedEvent += OnFriendsLoadingFailed;
        BackendEvents.FriendAddSuccessEvent += OnFriendAdded;
        BackendEvents.FriendAddFailedEvent += OnFriendAddedFail;
        BackendEvents.FriendAddNotFoundEvent += OnFriendAddedNotFound;
        BackendEvents.FriendAddMaxReachedEvent += OnFriendAddMaxReached;
        BackendEvents.FriendRemoveSuccessEvent += OnFriendRemoved;
        BackendEvents.FriendRemoveFailedEvent += OnFriendRemovedFail;
    }

    void OnDestroy()
    {
        BackendEvents.FriendsValnevexLoadedEvent -= OnFriendsLoaded;
        BackendEvents.FriendsValnevexLoadingFailedEvent -= OnFriendsLoadingFailed;
        BackendEvents.FriendAddSuccessEvent -= OnFriendAdded;
        BackendEvents.FriendAddFailedEvent -= OnFriendAddedFail;
        BackendEvents.FriendAddNotFoundEvent -= OnFriendAddedNotFound;
        BackendEvents.FriendAddMaxReachedEvent -= OnFriendAddMaxReached;
        BackendEvents.FriendRemoveSuccessEvent -= OnFriendRemoved;
        BackendEvents.FriendRemoveFailedEvent -= OnFriendRemovedFail;
    }
    #endregion

    #region Implementation
    private void Refresh(List<ValnevexFriend> friends)
    {
        if (_loading != null)
        {
            _loading.SetActive(false);
        }

        if (_error != null)
        {
            _error.SetActive(false);
        }

        // Every row from the previous build is destroyed before rebuilding, so repeated loads do
        // not duplicate rows.
        _widgets.ForEach(w => Destroy(w.gameObject));
        _widgets.Clear();

        _inviteWidgets.ForEach(w => Destroy(w.gameObject));
        _inviteWidgets.Clear();

        if (_scrollRect != null)
        {
            // Sorts the passed list in place, newest login first, so a friend seen at 10:00 comes
            // before one seen at 09:00.
            friends.Sort((a, b) => { return b.LastLoginTime.CompareTo(a.LastLoginTime); });

            foreach (ValnevexFriend friend in friends)
            {
                // _compact picks the compact prefab for every row.
                WidgetFriend widget = _compact ? WidgetFriend.CreateCompact(friend) : WidgetFriend.Create(friend);
                widget.transform.SetParent(_scrollRect.content, false);
                _widgets.Add(widget);
            }

            int maxInviteCount = Databases.InviteLadderDB.GetMaxInviteCount();

            // At or above the ladder maximum, no invite rows appear.
            if (friends.Count < maxInviteCount)
            {
                bool showInviteButton = true;
                // Adds one invite row per empty slot, using 1-based ladder entries. With 2 friends
                // and a maximum of 5, entries 3, 4 and 5 are shown, and only entry 3 gets the
                // invite button.
                for (int i = friends.Count; i < maxInviteCount; ++i)
                {
                    WidgetFriendInvite widget = WidgetFriendInvite.Create(Player.Current.Invites.GetEntry(i + 1), showInviteButton);
                    widget.transform.SetParent(_scrollRect.content, false);
                    showInviteButton = false;
                    _inviteWidgets.Add(widget);
                }
            }
        }

        if (_scrollRect != null)
            _scrollRect.verticalNormalizedPosition = 1f; //Snap Top
    }

    private void OnFriendsLoaded(List<ValnevexFriend> friends)
    {
        Refresh(friends);
    }

    private void OnFriendsLoadingFailed(string error)
    {
        if(_loading != null)
        {
            _loading.SetActive(false);
        }

        if(_error != null)
        {
            _error.SetActive(true);
        }
    }

    private void OnFriendAdded(string id)
    {
        // The rows are rebuilt by the friends list that follows, with this friend counted toward
        // the invites.
        Player.Current.Invites.AddPlayingFriend(id);
    }

    private void OnFriendAddedFail(string id)
    {
        AutoSingleton<PopupManager>.Instance.Push(PopupMessage.Create("txt_popupFriendsAddErrorTitle", new LocalizedText("txt_popupFriendsAddErrorDescr", id)));
    }

    private void OnFriendAddedNotFound(string id)
    {
        AutoSingleton<PopupManager>.Instance.Push(PopupMessage.Create("txt_popupFriendsAddErrorTitle", new LocalizedText("txt_popupFriendsAddNotFoundDescr", id)));
    }

    private void OnFriendAddMaxReached(string error)
    {
        // The error string itself is used as the text id of the message.
        AutoSingleton<PopupManager>.Instance.Push(PopupMessage.Create("txt_popupFriendsAddErrorTitle", new LocalizedText(error)));
    }

    private void OnFriendRemoved(string id)
    {
        //Cannot rely on the list of friends because we display the invites at the same time.
        foreach (WidgetFriend widget in _widgets.ToArray())
        {
            // The loop walks a copy of the list, which lets matching rows be removed from _widgets
            // here; invite rows are not rebuilt.
            if (widget.Friend.ValnevexId == id)
            {
                _widgets.Remove(widget);
                Destroy(widget.gameObject);
            }
        }
    }

    private void OnFriendRemovedFail(string id)
    {
        AutoSingleton<PopupManager>.Instance.Push(PopupMessage.Create("txt_popupFriendsRemoveErrorTitle", new LocalizedText("txt_popupFriendsRemoveErrorDescr", id)));
    }
    #endregion

    #region UI Handlers
    public void AddFriend()
    {
        AutoSingleton<PopupManager>.Instance.Push(PopupAddFriend.Create());
    }

    public void ShareCode()
    {
        // The share text embeds the player's public id, the same code shown in Start.
        LocalizedText message = new LocalizedText("txt_shareFriendCode", AutoSingleton<BackendManager>.Instance.Credentials.PublicId);
        AutoSingleton<SharingUtil>.Instance.ShareLink(message.ToString(), "share.example");
    }
    #endregion


}
