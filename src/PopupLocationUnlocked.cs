/*
 * Announces a newly unlocked location. Create loads the prefab by class name, and Setup stores the
 * location and then defers to the base Setup. The overrides supply that Setup with the title key
 * and a description that embeds the location's name.
 */
using UnityEngine;


public class PopupLocationUnlocked : PopupUnlocked {
	private LocationConfig _lc;

	public static Popup Create(LocationConfig lc) {
		GameObject go = GameObject.Instantiate(Resources.Load(typeof(PopupLocationUnlocked).ToString())) as GameObject;
		return go.GetComponent<PopupLocationUnlocked>().Setup(lc);
	}

	protected Popup Setup(LocationConfig lc) {
		_lc = lc;

		return Setup();
	}

	protected override string GetTitle() {
		return "txt_popupNewLocationTitle";
	}

	protected override LocalizedText GetDescription() {
		// Reads _lc, so the override depends on Setup having stored the location first.
		return new LocalizedText("txt_popupNewLocationDescr", new LocalizedText(_lc.GetName()));
	}
}
