using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The owned gear of one type.
/// </summary>
public class WidgetGears : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;

    private List<WidgetGear> _widgets = new List<WidgetGear>();

    public GearType SelectedGearType { get; private set; }

    public void Setup(GearType type)
    {
        SelectedGearType = type;

        _widgets.ForEach(w => Destroy(w.gameObject));
        _widgets.Clear();

        if (_content != null)
        {
            foreach (Gear gear in Player.Current.Gear.GetInventoryByType(type))
            {
                WidgetGear widget = WidgetGear.Create(gear);
                widget.transform.SetParent(_content, false);
                _widgets.Add(widget);
            }
        }
    }

    private void OnEnable()
    {
        GameEvents.GearInventoryChangedEvent += OnGearInventoryChanged;
    }

    private void OnDisable()
    {
        GameEvents.GearInventoryChangedEvent -= OnGearInventoryChanged;
    }

    // The list follows the inventory: a refilled charge, a sold or a replaced gear.
    private void OnGearInventoryChanged(Gear gear, EventContext e)
    {
        if (gear.Type == SelectedGearType)
        {
            Setup(SelectedGearType);
        }
    }

    // An id that is not a gear type name is ignored.
    public void SelectType(string id)
    {
        GearType type = EnumUtil.Parse(id, GearType.invalid, true);
        if (type != GearType.invalid)
        {
            Setup(type);
        }
    }
}
