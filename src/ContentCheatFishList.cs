/*
 * Variant of the location fish list that builds cheat entries for each fish and opens on the
 * regular tab, instead of the base class's progression-based tab choice.
 */
using UnityEngine;
using Lockstep;
using Core.Config;

public class ContentCheatFishList : ContentLocation
{
	public static ContentLocation Create (LocationConfig location)
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentCheatFishList).ToString ())) as GameObject;
		return instance.GetComponent<ContentCheatFishList> ().Setup (location);
	}

	protected override WidgetFishListEntry CreateFishEntry (FishConfig config)
	{
		return WidgetCheatFishListEntry.Create (config);
	}

	protected override string GetDefaultTabId ()
	{
		return _regularTabId;
	}

	protected override void InitTab ()
	{
		OnTabSelected (GetDefaultTabId ());
	}
}
