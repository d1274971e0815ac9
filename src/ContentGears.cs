/*
 * Gear menu with an owned-gear tab and a shop tab, both set up for one gear type and shown one at
 * a time. SelectTab carries the chosen gear type across when switching, so the shop opens on the
 * type last viewed in the gear list, and the gear list opens on the shop's type.
 */
using UnityEngine;
using Lockstep;

public class ContentGears : ContentMenu
{
	// constants
	public static string _gearsTabId = "gears";
	public static string _shopTabId = "shop";
	// serializable fields
	[SerializeField]
	private WidgetToggleGroup _toggleGroup;
	[SerializeField]
	private WidgetGears _gears;
	[SerializeField]
	private WidgetShop _shop;
	[SerializeField]
	private WidgetButton _gearsButton;
	[SerializeField]
	private WidgetButton _shopButton;
	// private fields
	private string _tabSelected;
	
	// static methods
	public static ContentGears Create ()
	{
		// With no type given, the menu opens on hats in the gear tab.
		return ContentGears.Create (GearType.hat);
	}
	
	public static ContentGears Create (GearType type)
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentGears).ToString ())) as GameObject;
		// Passing only a type opens the gear tab.
		return instance.GetComponent<ContentGears> ().Setup (type, _gearsTabId);
	}
	
	public static ContentGears Create (GearType type, string tabSelected)
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentGears).ToString ())) as GameObject;
		return instance.GetComponent<ContentGears> ().Setup (type, tabSelected);
	}
	// private methods
	private ContentGears Setup (GearType type, string tabSelected)
	{
		if (_gears) {
			_gears.Setup (type);
		}
		if (_shop) {
			_shop.Setup (type.ToString ());
		}
		
		SelectTab (tabSelected);
		
		return this;
	}

	public void SelectTab (string tabId)
	{
		if (_tabSelected != tabId) {
			if (_gears != null) {
				_gears.gameObject.SetActive (tabId == _gearsTabId);
				// _tabSelected still holds the previous tab here, so these checks detect which tab
				// is being left; it is updated only at the end.
				if (_tabSelected == _shopTabId && _shop != null) {
					_gears.SelectType (_shop.Selected);
				}
			}
			if (_shop != null) {
				_shop.gameObject.SetActive (tabId == _shopTabId);
				if (_tabSelected == _gearsTabId && _gears != null) {
					_shop.RefreshShopSelected (_gears.SelectedGearType.ToString ());
				}
			}
			_tabSelected = tabId;
		}
	}

	void Start ()
	{
		if (_toggleGroup != null) {
			this.YieldAndExecute (() => {
				_toggleGroup.Toggle (_tabSelected == _gearsTabId ? _gearsButton : _shopButton);
			});
		}
	}
}
