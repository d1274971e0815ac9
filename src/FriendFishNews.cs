/*
 * Holds the fish id and size scale shared by friend news about a fish, and adds them to the saved
 * data after the base friend and timestamp fields. Executing the news opens a fish popup built
 * from that saved fish.
 */
using System.Collections;
using System;
using UnityEngine;

public abstract class FriendFishNews : FriendNews
{
    protected string _fishId;
    protected float _fishScale;

    public FriendFishNews()  { }
    public FriendFishNews(DateTime timestamp, string valnevexId, string displayName, string fishId, float scale) : base(timestamp, valnevexId, displayName)
    {
        this._fishId = fishId;
        this._fishScale = scale;
    }

    protected override void FromData(Hashtable data)
    {
        this._fishId = JsonUtil.ExtractString(data, "FishId");
        // Old data with no "FishScale" key falls back to a scale of 1.
        this._fishScale = JsonUtil.ExtractFloat(data, "FishScale", 1);
        base.FromData(data);
    }

    public override Hashtable ToJsonData()
    {
        Hashtable obj = base.ToJsonData();
        obj["FishId"] = this._fishId;
        obj["FishScale"] = this._fishScale;
        return obj;
    }

    public override void Execute()
    {   
        FishConfig fc = Databases.FishDB.GetFishConfig(_fishId);
        // The popup opens only for a valid fish config that has at least one location; in any
        // other case Execute does nothing.
        if (fc.IsValid() && fc.LocationIds.Count > 0)
        {
			// The profile is rebuilt from the config and the saved scale, so the popup shows the
			// fish at the size the friend caught.
			FishProfile profile = FishFactory.CreateFishProfile(fc, _fishScale);
            PopupManager.Instance.Push(PopupFish.Create(profile));
        }
    }
}
