using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The customizations of one type that the player owns, to equip.
/// </summary>
public class WidgetGearShop : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;

    private List<WidgetGear> _widgets = new List<WidgetGear>();
    private GearType _type;

    public void SetupCustomize(GearType type)
    {
        _type = type;
        _widgets.ForEach(w => Destroy(w.gameObject));
        _widgets.Clear();

        if (_content != null)
        {
            foreach (GearConfig config in Databases.GearDB.GetCustomizeGearConfigs(type))
            {
                List<Gear> owned = Player.Current.Gear.GetInventoryById(config.Id);
                if (owned.Count > 0)
                {
                    WidgetGear widget = WidgetGear.Create(owned[0]);
                    widget.transform.SetParent(_content, false);
                    _widgets.Add(widget);
                }
            }
        }
    }

    private void OnEnable()
    {
        GameEvents.GearInventoryAddedEvent += OnGearInventoryAdded;
    }

    private void OnDisable()
    {
        GameEvents.GearInventoryAddedEvent -= OnGearInventoryAdded;
    }

    // The list follows the inventory: a customization that a tackle box bought in the shop gave.
    private void OnGearInventoryAdded(Gear gear, EventContext e)
    {
        if (gear.Type == _type)
        {
            SetupCustomize(_type);
        }
    }

    // A tab id that is not a gear type name is ignored.
    public void SelectType(string tabId)
    {
        GearType type = EnumUtil.Parse(tabId, GearType.invalid, true);
        if (type != GearType.invalid)
        {
            SetupCustomize(type);
        }
    }
}
