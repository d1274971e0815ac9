/*
 * Shows one gear item with its widget and attribute panel, titled by the gear's config title, and
 * offers a repair action. Repair acts on the gear stored by Setup and does nothing if no gear was
 * stored.
 */
using UnityEngine;


public class PopupGear : PopupContent {
	[SerializeField] private WidgetGear _gearWidget;
	[SerializeField] private WidgetGearAttribute _attributes;

	private Gear _gear;

	public static Popup Create(Gear gear) {
		return Create<PopupGear>(gear.Config.GetTitle().ToString()).Setup(gear);
	}

	public Popup Setup(Gear gear) {
		_gear = gear;

		// item widget
		if(_gearWidget != null) {
			_gearWidget.Setup(_gear);
		}

		// attributes
		if(_attributes != null) {
			_attributes.Setup(_gear);
		}

		return Popup;
	}

	public void Repair() {
		if(_gear != null) {
			Player.Current.Gear.Repair(_gear);
		}
	}
}
