using System;

/// <summary>
/// A friend as the backend lists them. PublicProfileData (the JSON of their public profile) is null
/// until SocialFriends.RetrieveFriendPublicData has downloaded it.
/// </summary>
public class ValnevexFriend
{
    private string _displayName;

    public ValnevexFriend(string valnevexId, string displayName, string pictureUrl, DateTime lastLoginTime, bool isBlocked)
    {
        ValnevexId = valnevexId;
        _displayName = displayName;
        PictureUrl = pictureUrl;
        LastLoginTime = lastLoginTime;
        IsBlocked = isBlocked;
    }

    public string ValnevexId { get; private set; }
    public string PictureUrl { get; private set; }
    public string PublicProfileData { get; set; }
    /// <summary>
    /// Muted: the friend's messages no longer reach the player.
    /// </summary>
    public bool IsBlocked { get; set; }
    /// <summary>
    /// UTC.
    /// </summary>
    public DateTime LastLoginTime { get; private set; }

    public string GetDisplayName()
    {
        return _displayName;
    }
}
