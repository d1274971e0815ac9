/*
 * Contract for a social platform's friend list, split into friends who have the app and friends
 * who do not, with a lookup by id and flags for download status and current identity.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ISocialFriends
{
    SocialPlatformType GetPlatformType();
    
    List<SocialIdentity> GetFriends();
    List<SocialIdentity> GetFriendsWithoutApp();
    List<SocialIdentity> GetFriendsWithApp();
    
    bool                 HasDownloadedFriends();
    bool                 IsCurrentIdentity();
    SocialIdentity       GetFriend(string id);
}
