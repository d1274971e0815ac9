/*
 * Builds a credits popup by creating one entry widget for each config in the credits database.
 * Each entry is parented under _content in enumeration order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupCredits : PopupContent {
	[SerializeField] private RectTransform _content;

	public static Popup Create() {
		return Create<PopupCredits>("txt_menuOptionsCredits").Setup();
	}

	public Popup Setup() {
		IEnumerable<CreditsConfig> configs = Databases.CreditsDB.GetConfigs();

		foreach(CreditsConfig config in configs) {
			WidgetCreditsEntry credits = WidgetCreditsEntry.Create(config);
			credits.transform.SetParent(_content, false);
		}

		
		return Popup;
	}
}
