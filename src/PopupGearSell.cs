/*
 * Confirms the sale of a gear item. Setup shows the item and its sell value, and Sell hands the
 * gear to the player's gear store and then plays a loot effect.
 */
using UnityEngine;


public class PopupGearSell : PopupContent {
	[SerializeField] private WidgetGearDetailed _widgetGear;
	[SerializeField] private WidgetLoot _sellValue;
	[SerializeField] private LootSpawner _lootSpawner;

	private Gear _gear;

	public static Popup Create(Gear gear) {
		return Create<PopupGearSell>("txt_popupGearSellTitle").Setup(gear);
	}

	protected Popup Setup(Gear gear) {
		_gear = gear;

		// item widget
		if(_widgetGear != null) {
			_widgetGear.Setup(_gear);
		}

		// sell value
		if(_sellValue != null) {
			_sellValue.Setup(_gear.GetSellInventory());
		}

		return Popup;
	}

	public void Sell() {
		// Sell the current gear
		if(_gear != null) {
			// Sell the gear
			Player.Current.Gear.Sell(_gear);

			// spawn loot
			if(_lootSpawner != null) {
				// The loot id and amount come from the same GetSellInventory call that Setup
				// displayed. For example, an inventory with amount 50 triggers the spawner with
				// 50.
				Inventory lootInv = _gear.GetSellInventory();
				_lootSpawner.SetLootId(lootInv.LootId);
				_lootSpawner.Trigger(lootInv.Amount);
			}
		}
	}
}
