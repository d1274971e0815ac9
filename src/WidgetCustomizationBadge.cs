/*
 * Badge on the customization button that shows "!" when the player has new customizations. Gear
 * gained, inventory changes, customizations viewed and equipped gear all trigger the same caption
 * refresh.
 */
using UnityEngine;

public class WidgetCustomizationBadge : WidgetBadge
{
    protected override void RegisterEvents()
    {
        GameEvents.GearInventoryAddedEvent += OnGearInventoryAdded;
        GameEvents.InventoryChangedEvent += OnInventoryChanged;
        GameEvents.CustomizationsViewedEvent += OnCustomizationsViewed;
        GameEvents.GearEquippedChangedEvent += OnGearEquippedChanged;
    }

    /// <summary>
    /// Must remove exactly the handlers RegisterEvents adds, or the badge keeps receiving events.
    /// </summary>
    protected override void UnregisterEvents()
    {
        GameEvents.GearInventoryAddedEvent -= OnGearInventoryAdded;
        GameEvents.InventoryChangedEvent -= OnInventoryChanged;
        GameEvents.CustomizationsViewedEvent -= OnCustomizationsViewed;
        GameEvents.GearEquippedChangedEvent -= OnGearEquippedChanged;
    }

    private void OnGearInventoryAdded(Gear gear, EventContext e)
    {
        UpdateCaption();
    }

    private void OnInventoryChanged(Inventory inv, int change, EventContext e)
    {
        UpdateCaption();
    }
    
    private void OnGearEquippedChanged(Gear gear)
    {
        UpdateCaption();
    }
    
    private void OnCustomizationsViewed(GearType type)
    {
        UpdateCaption();
    }

    /// <summary>
    /// An empty string stands for no badge.
    /// </summary>
    protected override string GetBadgeCaption()
    {
        return Player.Current.Gear.HasNewCustomizationsAvailable() ? "!" : string.Empty;
    }
}
