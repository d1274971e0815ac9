/*
 * Groups one platform's login, friends and leaderboard services with a user picture URL lookup.
 */
using UnityEngine;

public interface ISocialServices
{
    ISocialLogin       GetLogin();
    ISocialFriends     GetFriends();
    ISocialLeaderboard GetLeaderboards();

    string             GetPictureUrl(string userId);
}
