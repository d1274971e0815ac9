/*
 * Base for news about a friend: it stores the friend id and a fallback display name, and resolves
 * both against the live friend list through SocialManager. Subclasses call FromData and ToJsonData
 * through the chain so the friend fields are saved next to the timestamp data. All friend news
 * belongs only to the friends feed.
 */
using System.Collections;
using System;

using UnityEngine;

public abstract class FriendNews : News
{
    private string _friendId;
    private string _displayName;

    public FriendNews() { }
    public FriendNews(DateTime timestamp, string valnevexId, string displayName) : base(timestamp)
    {
        this._friendId = valnevexId;
        this._displayName = displayName;
    }

    protected ValnevexFriend GetFriend()
    {
        // This returns null when the id is not in the current friend list, and GetDisplayName and
        // GetIcon both handle that case.
        return SocialManager.Instance.Friends.GetFriend(this._friendId);
    }

    /// <summary>
    /// The live friend's name is preferred. The stored name is used when the friend is missing or
    /// has an empty name.
    /// </summary>
    protected string GetDisplayName()
    {
        ValnevexFriend friend = this.GetFriend();
        if (friend != null)
        {
            string name = friend.GetDisplayName();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
        }

        return this._displayName;
    }

    protected override void FromData(Hashtable data)
    {
        this._friendId = JsonUtil.ExtractString(data, "FriendId");
        this._displayName = JsonUtil.ExtractString(data, "DisplayName");
        base.FromData(data);
    }

    public override Hashtable ToJsonData()
    {
        Hashtable obj = base.ToJsonData();
        obj["FriendId"] = this._friendId;
        // The resolved name is saved, not the raw field, so a newer live friend name replaces the
        // stored fallback on the next save.
        obj["DisplayName"] = this.GetDisplayName();
        return obj;
    }

    public override bool IsNewsFeedType(NewsFeedType type)
    {
        return type == NewsFeedType.friends;
    }

    public override GameObject GetIcon()
    {
        ValnevexFriend friend = this.GetFriend();
        // When the friend is not in the list, an empty URL is passed to the image helper.
        return ImageHelper.CreateImageFromUrl(friend == null ? string.Empty : friend.PictureUrl);
    }

    public override void Execute() { }
}
