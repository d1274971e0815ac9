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

    public void SetupCustomize(GearType type)
    {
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
