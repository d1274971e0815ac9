/*
 * Offers to buy missing loot by paying a conversion price, and grants that loot once the price has
 * been spent. Create builds the content and calls Setup, which stores both callbacks and both
 * inventories and fills whichever widgets are assigned. Convert later reads those stored fields,
 * so Setup must run before it.
 */
using UnityEngine;
using System;

public class PopupConvertLoot : PopupContent {

	[SerializeField] private WidgetLoot _txtMissing;
	[SerializeField] private WidgetPrice _txtPrice;
	[SerializeField] private WidgetLocalizedText _descr;
	
	private Action _onSuccess;
	private Action _onFailure;

	private Inventory _missing;
	private Price _conversionPrice;

	public static Popup Create(Inventory missing, Price conversionPrice, Action onSuccess, Action onFailure) {
		return Create<PopupConvertLoot>("txt_popupConvertLootTitle").Setup(missing, conversionPrice, onSuccess, onFailure);
	}

	private Popup Setup(Inventory missing, Price conversionPrice, Action onSuccess, Action onFailure) {
		_onSuccess = onSuccess;
		_onFailure = onFailure;
		_missing = missing;
		_conversionPrice = conversionPrice;

		if(_txtMissing != null) {
			_txtMissing.Setup(missing);
		}

		if(_txtPrice != null) {
			_txtPrice.Setup(conversionPrice);
		}

		if(_descr != null) {
			// The description names both loot kinds by their database titles, looked up through
			// each inventory's LootId.
			LocalizedText missingName = new LocalizedText(Databases.LootDB.GetLootConfig(_missing.LootId).GetTitle());
			LocalizedText priceName = new LocalizedText(Databases.LootDB.GetLootConfig(_conversionPrice.LootId).GetTitle());
			_descr.SetTextId("txt_popupConvertLootDescr", missingName, priceName);
		}

		return Popup;
	}

	public void Convert() {
		// try to convert by spending the conversion price
		Action expense = () => {
			// give reward
			LootReward reward = new LootReward(_missing, string.Empty, new EventContextIncomeConvert());
			reward.Redeem();

			if(_onSuccess != null) {
				_onSuccess();
			}
		};
		// The reward and _onSuccess sit inside the callback handed to TryExpense, so they run only
		// when that helper invokes it. _onFailure is passed on unchanged.
		PurchaseHelper.TryExpense(_conversionPrice, expense, _onFailure, new EventContextExpenseLootConvert(_conversionPrice));
	}
}
