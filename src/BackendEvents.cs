/*
 * Static events that carry backend results to listeners: the cloud profile load, message rewards,
 * the friend list, and the outcomes of adding and removing friends. Each OnX checks for
 * subscribers before raising, so a raise with none does nothing. Handlers run synchronously on the
 * raising thread in subscription order, and one that throws stops the rest, with the exception
 * reaching the caller. Because the events are static, they keep every subscriber referenced until
 * it unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Results of the backend calls.
/// </summary>
public static class BackendEvents
{
    public static event Action<bool> CloudProfileLoadedEvent;
    public static void OnCloudProfileLoaded(bool isNew) { if (CloudProfileLoadedEvent != null) CloudProfileLoadedEvent(isNew); }
    public static event Action<IReward, bool> MessageRewardClaimedEvent;
    public static void OnMessageRewardClaimed(IReward reward, bool isSilentReward) { if (MessageRewardClaimedEvent != null) MessageRewardClaimedEvent(reward, isSilentReward); }
    public static event Action<IReward> TapjoyMessageRewardClaimedEvent;
    public static event Action<List<ValnevexFriend>> FriendsValnevexLoadedEvent;
    /// <summary>
    /// The friend list arrives whole; a load failure comes through its own event with an error
    /// string instead.
    /// </summary>
    public static void OnFriendsValnevexLoaded(List<ValnevexFriend> friends) { if (FriendsValnevexLoadedEvent != null) FriendsValnevexLoadedEvent(friends); }
    public static event Action<string> FriendsValnevexLoadingFailedEvent;
    public static void OnFriendsValnevexLoadingFailed(string error) { if (FriendsValnevexLoadingFailedEvent != null) FriendsValnevexLoadingFailedEvent(error); }
    public static event Action<string> FriendAddSuccessEvent;
    /// <summary>
    /// Adding a friend has four separate outcome events, success, failure, not found and max
    /// reached; code waiting on the result must subscribe to all four, or one outcome goes unseen.
    /// </summary>
    public static void OnFriendAddSuccess(string id) { if (FriendAddSuccessEvent != null) FriendAddSuccessEvent(id); }
    public static event Action<string> FriendAddFailedEvent;
    public static void OnFriendAddFailed(string id) { if (FriendAddFailedEvent != null) FriendAddFailedEvent(id); }
    public static event Action<string> FriendAddNotFoundEvent;
    public static void OnFriendAddNotFound(string id) { if (FriendAddNotFoundEvent != null) FriendAddNotFoundEvent(id); }
    public static event Action<string> FriendAddMaxReachedEvent;
    public static void OnFriendAddMaxReached(string errorId) { if (FriendAddMaxReachedEvent != null) FriendAddMaxReachedEvent(errorId); }
    public static event Action<string> FriendRemoveSuccessEvent;
    public static void OnFriendRemoveSuccess(string valnevexId) { if (FriendRemoveSuccessEvent != null) FriendRemoveSuccessEvent(valnevexId); }
    public static event Action<string> FriendRemoveFailedEvent;
    public static void OnFriendRemoveFailed(string id) { if (FriendRemoveFailedEvent != null) FriendRemoveFailedEvent(id); }
}
