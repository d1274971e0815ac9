/*
 * Shows a location's fish list, either as normal content or as a cheat variant, and lets the
 * player start fishing there. Both setups store the location that GoFish reads.
 */
using UnityEngine;


public class PopupFishList : PopupContent {
	[SerializeField] private RectTransform _content;

	private LocationConfig _location;

	public static Popup Create(LocationConfig lc) {
		return Create<PopupFishList>(lc.GetName()).Setup(lc);
	}

	public static Popup CreateCheat(LocationConfig lc) {
		return Create<PopupFishList>(lc.GetName()).SetupCheat(lc);
	}

	private Popup Setup(LocationConfig lc) {
		_location = lc;

		if(_content != null) {
			var content = ContentLocation.Create(lc);
			content.transform.SetParent(_content, false);
		}

		return Popup;
	}

	private Popup SetupCheat(LocationConfig lc) {
		_location = lc;

		if(_content != null) {
			var content = ContentCheatFishList.Create(lc);
			content.transform.SetParent(_content, false);
		}

		// The cheat variant hides every button in the base _buttons list.
		foreach(WidgetButton button in _buttons) {
			button.gameObject.SetActive(false);
		}

		return Popup;
	}

	public void GoFish() {
		GameEvents.OnLocationSelected(_location);
		// The location-selected event fires before the game load for that location begins.
		AutoSingleton<LoadingManager>.Instance.Load(new LoadConfigGame(new GameConfig(_location), false));
	}
}
