/*
 * Static events for leaderboard updates and failures, notification scheduling, friends' public
 * data downloads and triggered notifications; each On method raises its event to the current
 * subscribers. Raising with no subscribers does nothing, because every On method checks the event
 * for null first. The events are static, so a subscriber that is never removed stays referenced
 * and keeps being called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// System, social and leaderboard events, and the notification-tap dispatcher.
/// </summary>
public static class SystemEvents
{
    /// <summary>
    /// The ranked and the friends leaderboards each have a success event carrying the leaderboard
    /// and a failure event carrying only its id.
    /// </summary>
    public static event Action<LeaderboardRanked> LeaderboardRankedUpdatedEvent;
    public static void OnLeaderboardRankedUpdated(LeaderboardRanked leaderboard) { if (LeaderboardRankedUpdatedEvent != null) LeaderboardRankedUpdatedEvent(leaderboard); }
    public static event Action<string> LeaderboardRankedUpdateFailedEvent;
    public static void OnLeaderboardRankedUpdateFailed(string leaderboardId) { if (LeaderboardRankedUpdateFailedEvent != null) LeaderboardRankedUpdateFailedEvent(leaderboardId); }
    public static event Action<Leaderboard> LeaderboardFriendsUpdatedEvent;
    public static void OnLeaderboardFriendsUpdated(Leaderboard leaderboard) { if (LeaderboardFriendsUpdatedEvent != null) LeaderboardFriendsUpdatedEvent(leaderboard); }
    public static event Action<string> LeaderboardFriendsUpdateFailedEvent;
    public static void OnLeaderboardFriendsUpdateFailed(string leaderboardId) { if (LeaderboardFriendsUpdateFailedEvent != null) LeaderboardFriendsUpdateFailedEvent(leaderboardId); }
    public static event Action ScheduleNotificationsEvent;
    public static void OnScheduleNotifications() { if (ScheduleNotificationsEvent != null) ScheduleNotificationsEvent(); }
    /// <summary>
    /// The friend download events follow the same pattern: the downloaded friend on success, only
    /// the friend id on failure.
    /// </summary>
    public static event Action<ValnevexFriend> SocialFriendsPublicDataDownloadedEvent;
    public static void OnSocialFriendsPublicDataDownloaded(ValnevexFriend friend) { if (SocialFriendsPublicDataDownloadedEvent != null) SocialFriendsPublicDataDownloadedEvent(friend); }
    public static event Action<string> SocialFriendsPublicDataDownloadFailedEvent;
    public static void OnSocialFriendsPublicDataDownloadFailed(string friendId) { if (SocialFriendsPublicDataDownloadFailedEvent != null) SocialFriendsPublicDataDownloadFailedEvent(friendId); }
    /// <summary>
    /// The notification target and its payload Hashtable are handed to subscribers as they were
    /// passed in.
    /// </summary>
    public static event Action<LocationNotificationTarget, Hashtable> NotificationTriggeredEvent;
    public static void OnNotificationTriggered(LocationNotificationTarget target, Hashtable data) { if (NotificationTriggeredEvent != null) NotificationTriggeredEvent(target, data); }
}
