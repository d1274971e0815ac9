/*
 * Customization menu that shows owned-versus-total counts for characters, hats and boats, a fisher
 * preview of equipped gear, and a gear widget switched by tab. Create instantiates the prefab, and
 * Setup configures the gear widget, selects the tab, and fills the counts and preview. While the
 * menu is enabled, gear events keep the counts and preview current. Leaving a tab clears the "new"
 * markers for that gear type, and disabling the menu clears all of them.
 */
using UnityEngine;
using Lockstep;
using Core.Config;
using System.Collections.Generic;

public class ContentCustomize : ContentMenu
{
	// constants
	public const string _charactersTabId = "character";
	public const string _hatsTabId = "hat";
	public const string _boatsTabId = "boat";
	// serializable fields
	[SerializeField]
	private WidgetToggleGroup _toggleGroup;
	[SerializeField]
	private WidgetGearShop _gears;
	[SerializeField]
	private WidgetLocalizedText _characterCount;
	[SerializeField]
	private WidgetLocalizedText _hatCount;
	[SerializeField]
	private WidgetLocalizedText _boatCount;
	[SerializeField]
	private WidgetFisherPreview _fisherPreview;
	// private fields
	private string _tabSelected;
	
	// static methods
	public static ContentCustomize Create ()
	{
		return ContentCustomize.Create (GearType.character);
	}
	
	/// <summary>
	/// The tab id is the enum name, so GearType.hat opens the "hat" tab, which matches _hatsTabId.
	/// </summary>
	public static ContentCustomize Create (GearType type)
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentCustomize).ToString ())) as GameObject;
		return instance.GetComponent<ContentCustomize> ().Setup (type, type.ToString ());
	}
	
	public static ContentCustomize Create (GearType type, string tabSelected)
	{
		GameObject instance = GameObject.Instantiate (Resources.Load (typeof(ContentCustomize).ToString ())) as GameObject;
		return instance.GetComponent<ContentCustomize> ().Setup (type, tabSelected);
	}
	// private methods
	private ContentCustomize Setup (GearType type, string tabSelected)
	{
		if (_gears) {
			_gears.SetupCustomize (type);
		}
		
		// _tabSelected is still null on this first call, so no new markers are cleared here.
		SelectTab (tabSelected);
		
		UpdateCounts ();
		UpdateFisherPreview ();
		
		return this;
	}
	
	private void OnEnable ()
	{
		GameEvents.GearInventoryAddedEvent += OnGearInventoryAdded;
		GameEvents.GearEquippedChangedEvent += OnGearEquippedChanged;
	}
	
	private void OnDisable ()
	{	
		// Clear new customizations when this popup closes
		GameEvents.GearInventoryAddedEvent -= OnGearInventoryAdded;
		GameEvents.GearEquippedChangedEvent -= OnGearEquippedChanged;
		// Clears new markers for every type at once, unlike SelectTab, which clears only the type
		// of the tab being left.
		Player.Current.Gear.ClearNewCustomizations ();
		GameEvents.OnCustomizationsViewed (GearType.invalid);
	}
	
	private void UpdateCounts ()
	{
		UpdateInventoryCount (_characterCount, GearType.character);
		UpdateInventoryCount (_hatCount, GearType.hat);
		UpdateInventoryCount (_boatCount, GearType.boat);
	}
	
	/// <summary>
	/// Counts each customize config the player owns at least once, so several copies of one config
	/// still add only one; with 3 of 10 hat configs owned the label reads "3/10".
	/// </summary>
	private void UpdateInventoryCount (WidgetLocalizedText label, GearType type)
	{
		if (label != null) {
			List<GearConfig> customizeList = Databases.GearDB.GetCustomizeGearConfigs (type);
			int count = 0;
			foreach (GearConfig config in customizeList) {
				List<Gear> gears = Player.Current.Gear.GetInventoryById (config.Id);
				if (gears.Count > 0) {
					count++;
				}
			}

			label.SetText (new LocalizedText ("{0}/{1}", count, customizeList.Count));
		}
	}
	
	public void SelectTab (string tabId)
	{
		if (_tabSelected != tabId) {
			if (!string.IsNullOrEmpty (_tabSelected)) {
				// The old tab id is parsed back to a GearType ignoring case, and falls back to
				// GearType.invalid for ids that are not enum names.
				GearType oldType = EnumUtil.Parse<GearType> (_tabSelected, GearType.invalid, true);
				Player.Current.Gear.ClearNewCustomizations (oldType);
				GameEvents.OnCustomizationsViewed (oldType);
			}
			if (_gears != null) {
				_gears.SelectType (tabId);
			}
			// Stored only after the old tab has been handled, because the block above reads the
			// previous value.
			_tabSelected = tabId;
		}
	}
	
	void Start ()
	{
		if (_toggleGroup != null) {
			this.YieldAndExecute (() => {
				_toggleGroup.RefreshSelectedTab (_tabSelected);
			});
		}
	}

	public void GoToShop ()
	{
		AutoSingleton<MenuManager>.Instance.Push (MenuContent.Create (ContentCustomizeShop.Create ()));
	}
	
	//Events
	
	private void OnGearInventoryAdded (Gear gear, EventContext e)
	{
		UpdateCounts ();
	}
	
	private void OnGearEquippedChanged (Gear gear)
	{
		UpdateFisherPreview ();
	}
	
	private void UpdateFisherPreview ()
	{
		if (_fisherPreview != null) {
			_fisherPreview.Refresh (Player.Current.Gear.GetEquipped ());
		}
	}
}
