/*
 * Announces that a friend beat the player's score on a fish. It reuses the fish id and scale
 * stored by FriendFishNews and adds only the title, description and fish-widget icon.
 */
using System.Collections;
using System;

using UnityEngine;
public class FriendScoreNews : FriendFishNews
{
    public FriendScoreNews(DateTime timestamp, string valnevexId, string displayName, string fishId, float scale) : base(timestamp, valnevexId, displayName, fishId, scale)
    {
        this.Type = NewsType.friendScore;
    }

    public FriendScoreNews(Hashtable ht)
    {
        Type = NewsType.friendScore;
        // The Type is set first, then the saved data is read; the base FromData overwrites Type
        // from the "Type" key.
        FromData(ht);
    }

    public override GameObject GetIcon()
    {
		// The icon is a fish widget for the stored fish id, not the friend's picture that
		// FriendNews would give.
		return WidgetFish.Create(Databases.FishDB.GetFishConfig(_fishId)).gameObject;
    }

    public override LocalizedText GetTitle()
    {
        return new LocalizedText("txt_friendScoreBeatenTitle");
    }

    public override LocalizedText GetDescription()
    {
        string displayedName = this.GetDisplayName();
        string fishName = Databases.FishDB.GetFishConfig(_fishId).GetName();
        // Only the localized friend name and fish name go into the text; the scale stored in the
        // base class is not shown.
        return new LocalizedText("txt_friendScoreBeatenDescr", displayedName.Localize(), fishName.Localize());
    }
}
