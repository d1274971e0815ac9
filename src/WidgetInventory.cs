/*
 * Shows the amount of one loot item from the player's inventory, optionally with its inline sprite
 * and its maximum. Setup records the loot id and draws the current amount at once. While enabled,
 * the widget listens for inventory-change events and reacts only to its own loot id. A non-zero
 * delta goes to UpdateAmount and a zero delta to SetAmount. While the inherited _updating flag is
 * set, the amount is only stored in _updatedAmount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WidgetInventory : WidgetLoot 
{
	[SerializeField]
	private bool _showMaxValue = false;

	[SerializeField]
	private bool _showIcon = true;


    /// <summary>
    /// Loads the prefab whose resource path is the type's name, instantiates it and sets it up.
    /// </summary>
    public static WidgetInventory Create(string lootId)
	{
		GameObject widget = Instantiate(Resources.Load(typeof(WidgetInventory).ToString())) as GameObject;
		return widget.GetComponent<WidgetInventory>().Setup(lootId);
	}

	public WidgetInventory Setup(string lootId)
	{
		_lootId = lootId;

		// Passing delta 0 takes the SetAmount branch, so the first draw shows the value directly.
		OnInventoryChanged(Player.Current.Loot.Get(_lootId), 0, null);

		return this;
	}

	public WidgetInventory Setup(Inventory inventory)
	{
		_lootId = inventory.LootId;

		OnInventoryChanged(inventory, 0, null);

		return this; 
	}

	private void OnEnable()
	{
		// Redraws from the stored id when re-enabled, because changes made while disabled were not
		// received.
		if (!string.IsNullOrEmpty(_lootId))
		{
			Setup(_lootId);
		}	

		GameEvents.InventoryChangedEvent += OnInventoryChanged;
	}

	private void OnDisable()
	{
		GameEvents.InventoryChangedEvent -= OnInventoryChanged;
	}

	public void UpdateInventory()
	{
		Inventory inventory = Player.Current.Loot.Get(_lootId);
		// Compares against the last drawn amount, e.g. last 10 and now 15 gives delta 5, which
		// goes to UpdateAmount.
		int delta = inventory.Amount - _lastAmount;
		UpdateInventory(inventory.Amount, delta);
	}

	private void UpdateInventory(int amount, int delta)
	{
		if (!_updating)
		{
			if (delta != 0)
			{
				UpdateAmount (amount);
			}
			else
			{
				SetAmount (amount);
			}
		}
		else 
		{
			_updatedAmount = amount;
		}	
	}

	private void OnInventoryChanged(Inventory inventory, int delta, EventContext e)
	{
		if (inventory.LootId.Equals(_lootId))
		{
			UpdateInventory(inventory.Amount, delta);
		}
	}

	protected override void SetAmount(int amount)
	{
		_lastAmount = amount;

        // Builds the label as sprite tag plus amount, then appends "/max" when configured and the
        // max is positive, e.g. 12 of 50 shows "12/50".
        string text = _showIcon ? InlineSpriteHelper.GetTMProSprite(_lootId) : string.Empty;
        text += amount.ToString();

		if (_showMaxValue)
		{
			LootConfig config = Databases.LootDB.GetLootConfig(_lootId);
			if (config.MaxInventory > 0)
			{
				text += "/" + config.MaxInventory;
			}
		}

		if (Label != null)
		{
			Label.text = text;
		}
	}

}
