/*
 * Level-up reward popup for one star type. Create instantiates the prefab named after the class
 * from Resources. Setup writes the level number and a subtitle chosen by star type, then passes
 * the rewards to the base Setup. CreateEmptyReward maps the stored star type to an icon. Close
 * runs the base close first and then raises the stars-popup-dismissed event.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
public class PopupLevelUp : PopupRewardCustom {
	[SerializeField] TextMeshProUGUI _lvl;
	[SerializeField] WidgetLocalizedText _subtitle;

	private StarType _starType;

	public static Popup Create(StarType starType, List<IReward> rewards, int lvl) {
		// The resource path is the type's name, so a prefab with that name must exist under
		// Resources, because Instantiate throws if Load returns null.
		GameObject go = GameObject.Instantiate(Resources.Load(typeof(PopupLevelUp).ToString())) as GameObject;
		return go.GetComponent<PopupLevelUp>().Setup(starType, rewards, lvl);
	}

	private Popup Setup(StarType starType, List<IReward> rewards, int lvl) {
		_starType = starType;

		if(_lvl != null) {
			_lvl.text = lvl.ToString();
		}

		if(_subtitle != null) {
			// Star types other than these three leave the subtitle unchanged.
			switch(starType) {
				case StarType.RegularFish:
				_subtitle.SetTextId("txt_progressAllRegularFish", InlineSpriteHelper.GetTMProSprite("FishRegular"));
				break;
				case StarType.SpecialFish:
				_subtitle.SetTextId("txt_progressAllSpecialFish", InlineSpriteHelper.GetTMProSprite("FishSpecial"));
				break;
				case StarType.Mission:
				_subtitle.SetTextId("txt_progressAllMissions", InlineSpriteHelper.GetTMProSprite("Missions"));
				break;
			}
		}

		return Setup(rewards);
	}

	private GameObject CreateEmptyReward() {
		switch(_starType) {
			case StarType.RegularFish: 
				return ImageHelper.CreateImage("iconFishRegular", ImageHelper.FailMode.useDefault);
			case StarType.SpecialFish: 
				return ImageHelper.CreateImage("iconFishSpecial", ImageHelper.FailMode.useDefault);
			case StarType.Mission: 
				return ImageHelper.CreateImage("iconMission", ImageHelper.FailMode.useDefault);
		}

		// Any unhandled star type yields no icon.
		return null;
	}

	public override void Close() {
		base.Close();

		// Raised after the base close, so listeners see the popup already closing.
		GameEvents.OnStarsPopupDismissed();
	}
}
