using System;
using System.Collections.Generic;
using UnityEngine;
using ValnevexSdk;

/// <summary>
/// The player's friends on the backend. Every call answers on a later frame through its callbacks and
/// the BackendEvents / SystemEvents friend events.
/// </summary>
public class SocialFriends
{
    private const string MAX_REACHED_TEXT_ID = "txt_popupFriendsAddMaxReachedDescr";

    // Null until the first download.
    private List<ValnevexFriend> _friends;

    public bool HasDownloadedFriends()
    {
        return _friends != null;
    }

    /// <summary>
    /// A copy of the friends list (empty before the download), which callers may sort.
    /// </summary>
    public List<ValnevexFriend> GetFriends()
    {
        return _friends != null ? new List<ValnevexFriend>(_friends) : new List<ValnevexFriend>();
    }

    /// <summary>
    /// Null for a player who is not a friend.
    /// </summary>
    public ValnevexFriend GetFriend(string valnevexId)
    {
        return _friends != null ? _friends.Find(f => f.ValnevexId == valnevexId) : null;
    }

    public void Download()
    {
        AutoSingleton<SocialManager>.Instance.Reply(() =>
        {
            if (Load())
            {
                BackendEvents.OnFriendsValnevexLoaded(GetFriends());
            }
            else
            {
                BackendEvents.OnFriendsValnevexLoadingFailed("Unknown account " + Rid());
            }
        });
    }

    /// <summary>
    /// Adds the player whose friend code this is; both become friends.
    /// </summary>
    public void AddFriend(string publicId)
    {
        AutoSingleton<SocialManager>.Instance.Reply(() =>
        {
            ServerAccount friend;
            switch (ValnevexServer.AddFriend(Rid(), publicId, out friend))
            {
                case AddFriendResult.Added:
                    Load();
                    BackendEvents.OnFriendAddSuccess(friend.Rid);
                    // The server answers an add with the new friends list, handed on as a reload.
                    BackendEvents.OnFriendsValnevexLoaded(GetFriends());
                    // The friends' stars are fetched again with each new or removed friend.
                    AutoSingleton<LeaderboardsManager>.Instance.RefreshFriendsLeaderboard(LeaderboardType.progression.ToString(), true);
                    break;
                case AddFriendResult.NotFound:
                    BackendEvents.OnFriendAddNotFound(publicId);
                    break;
                case AddFriendResult.MaxReached:
                    BackendEvents.OnFriendAddMaxReached(MAX_REACHED_TEXT_ID);
                    break;
                default:
                    BackendEvents.OnFriendAddFailed(publicId);
                    break;
            }
        });
    }

    /// <summary>
    /// onSuccess runs once the friend is removed, onComplete after the answer either way.
    /// </summary>
    public void RemoveFriend(string valnevexId, Action onSuccess, Action onComplete)
    {
        AutoSingleton<SocialManager>.Instance.Reply(() =>
        {
            if (ValnevexServer.RemoveFriend(Rid(), valnevexId))
            {
                if (_friends != null)
                {
                    _friends.RemoveAll(f => f.ValnevexId == valnevexId);
                }
                BackendEvents.OnFriendRemoveSuccess(valnevexId);
                AutoSingleton<LeaderboardsManager>.Instance.RefreshFriendsLeaderboard(LeaderboardType.progression.ToString(), true);
                if (onSuccess != null) onSuccess();
            }
            else
            {
                BackendEvents.OnFriendRemoveFailed(valnevexId);
            }

            if (onComplete != null) onComplete();
        });
    }

    /// <summary>
    /// Mutes the friend: their messages no longer reach the player.
    /// </summary>
    public void BlockFriend(string valnevexId)
    {
        SetBlocked(valnevexId, true, null, null);
    }

    /// <summary>
    /// onSuccess runs once the friend is unmuted, onComplete after the answer either way.
    /// </summary>
    public void UnBlockFriend(string valnevexId, Action onSuccess, Action onComplete)
    {
        SetBlocked(valnevexId, false, onSuccess, onComplete);
    }

    /// <summary>
    /// Downloads the friend's public profile into friend.PublicProfileData.
    /// </summary>
    public void RetrieveFriendPublicData(ValnevexFriend friend)
    {
        AutoSingleton<SocialManager>.Instance.Reply(() =>
        {
            string data = ValnevexServer.GetPublicData(friend.ValnevexId);
            if (string.IsNullOrEmpty(data))
            {
                SystemEvents.OnSocialFriendsPublicDataDownloadFailed("No public data for " + friend.ValnevexId);
            }
            else
            {
                friend.PublicProfileData = data;
                SystemEvents.OnSocialFriendsPublicDataDownloaded(friend);
            }
        });
    }

    private void SetBlocked(string valnevexId, bool blocked, Action onSuccess, Action onComplete)
    {
        AutoSingleton<SocialManager>.Instance.Reply(() =>
        {
            if (ValnevexServer.SetBlocked(Rid(), valnevexId, blocked))
            {
                ValnevexFriend friend = GetFriend(valnevexId);
                if (friend != null)
                {
                    friend.IsBlocked = blocked;
                }
                if (onSuccess != null) onSuccess();
            }
            else
            {
                Debug.LogWarning("Unable to " + (blocked ? "block" : "unblock") + " friend " + valnevexId);
            }

            if (onComplete != null) onComplete();
        });
    }

    /// <summary>
    /// Reads the friends list from the backend; false if the player's account is unknown there.
    /// </summary>
    private bool Load()
    {
        ServerAccount account = ValnevexServer.FindAccount(Rid());
        List<ServerAccount> friends = ValnevexServer.GetFriends(Rid());
        if (account == null || friends == null)
        {
            return false;
        }

        _friends = friends.ConvertAll(f => new ValnevexFriend(f.Rid, f.Username, f.PictureUrl, f.LastLoginTime, account.Blocked.Contains(f.Rid)));
        return true;
    }

    private static string Rid()
    {
        return BackendCredentialsManager.CurrentCredentials.Rid;
    }
}
