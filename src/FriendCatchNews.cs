/*
 * Describes a friend's fish catch in the news feed and adds the catch rating to the fish id, scale
 * and friend fields that the base classes already hold. There are two ways to build it: from live
 * values, or from a saved Hashtable through FromData. ToJsonData writes the rating back as its
 * enum name.
 */
using System;
using System.Collections;

using UnityEngine;

public class FriendCatchNews : FriendFishNews
{
    private Rating _fishRating;

    public FriendCatchNews(DateTime timestamp, string valnevexId, string displayName, string fishId, float scale, Rating fishRating)
        : base(timestamp, valnevexId, displayName, fishId, scale)
    {
        this.Type = NewsType.friendCatch;
        this._fishRating = fishRating;
    }

    public FriendCatchNews(Hashtable ht)
    {
        this.Type = NewsType.friendCatch;
        // The Type is set before FromData is called, but the base FromData reads Type again from
        // the saved "Type" key.
        this.FromData(ht);
    }

    protected override void FromData(Hashtable data)
    {
        // An unknown or missing rating name parses to Rating.None. The base fields are read after
        // this line.
        this._fishRating = EnumUtil.Parse<Rating>(JsonUtil.ExtractString(data, "Rating"), Rating.None, true);
        base.FromData(data);
    }

    public override Hashtable ToJsonData()
    {
        Hashtable obj = base.ToJsonData();
        // The rating is stored as its enum name, which the parse in FromData reverses.
        obj["Rating"] = this._fishRating.ToString();
        return obj;
    }

    public override GameObject GetIcon()
    {
        return WidgetFish.Create(Databases.FishDB.GetFishConfig(_fishId)).gameObject;
    }

    public override LocalizedText GetTitle()
    {
        return new LocalizedText("txt_friendCatchNewsTitle");
    }

    public override LocalizedText GetDescription()
    {
        string displayedName = this.GetDisplayName();
        string fishName = Databases.FishDB.GetFishConfig(this._fishId).GetName();
        // The rating enum is passed as the third text argument, after the localized friend name
        // and fish name.
        return new LocalizedText("txt_friendCatchNewsDescr", displayedName.Localize(), fishName.Localize(), this._fishRating);
    }
}
