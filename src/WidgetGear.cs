/*
 * Shows one piece of gear and keeps the view in step with the player's gear state. Create loads
 * the prefab and calls Setup, which fills the title and icon once and then calls Refresh for the
 * parts that change: charge, equipped marker and equip button. While enabled the widget refreshes
 * on equip changes of the same gear type and on inventory changes of the same UID. Equip, Refill,
 * ShowDetails and ShowSell act on the stored gear through the player's gear and popups.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// One piece of gear: icon, title, charge, and an equip button while it is owned and not
/// equipped.
/// </summary>
public class WidgetGear : MonoBehaviour
{
    [SerializeField]
    private WidgetLocalizedText _title;

    [SerializeField]
    private RectTransform _icon;

    [SerializeField]
    private TextMeshProUGUI _charge;

    [SerializeField]
    private GameObject _equipped;

    [SerializeField]
    private WidgetButton _equipButton;

    /// <summary>
    /// Set by Setup; Refresh, IsEquipped and IsOwned read it directly, so Setup must run before any
    /// of them.
    /// </summary>
    private Gear _gear;

    public static WidgetGear Create(Gear gear)
    {
        GameObject go = Instantiate(Resources.Load(typeof(WidgetGear).ToString())) as GameObject;
        WidgetGear widget = go.GetComponent<WidgetGear>();
        widget.Setup(gear);
        return widget;
    }

    public void Setup(Gear gear)
    {
        _gear = gear;

        if (_title != null)
        {
            _title.SetText(gear.Config.GetTitle());
        }

        if (_icon != null)
        {
            GameObject icon = ImageHelper.CreateImage(gear.GearId, ImageHelper.FailMode.useDefault);
            if (icon != null)
            {
                icon.transform.SetParent(_icon, false);
            }
        }

        Refresh();
    }

    private void Awake()
    {
        if (_equipButton != null)
        {
            // Registered once in Awake rather than in Setup, so calling Setup again adds no second
            // listener.
            _equipButton.OnClick.AddListener(Equip);
        }
    }

    private void OnEnable()
    {
        GameEvents.GearEquippedChangedEvent += OnGearEquippedChanged;
        GameEvents.GearInventoryChangedEvent += OnGearInventoryChanged;
    }

    private void OnDisable()
    {
        GameEvents.GearEquippedChangedEvent -= OnGearEquippedChanged;
        GameEvents.GearInventoryChangedEvent -= OnGearInventoryChanged;
    }

    private void OnGearEquippedChanged(Gear gear)
    {
        // Equipping any gear of the same type can change whether this one is equipped, so the
        // whole type is watched, not only this UID.
        if (_gear != null && gear.Type == _gear.Type)
        {
            Refresh();
        }
    }

    // A refill, a sale or an upgrade changes the charge or takes the gear away.
    private void OnGearInventoryChanged(Gear gear, EventContext e)
    {
        if (_gear != null && gear.UID == _gear.UID)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        bool isEquipped = IsEquipped();
        bool owned = IsOwned();

        if (_charge != null)
        {
            // int.MaxValue marks an unlimited charge and is shown as the infinite sprite instead
            // of a number.
            _charge.text = _gear.Charge == int.MaxValue ? InlineSpriteHelper.GetTMProSprite(InlineSpriteHelper.INFINITE) : _gear.Charge.ToString();
        }

        if (_equipped != null)
        {
            _equipped.SetActive(isEquipped);
        }

        if (_equipButton != null)
        {
            _equipButton.gameObject.SetActive(owned && !isEquipped);
        }
    }

    private bool IsEquipped()
    {
        Gear equipped = Player.Current.Gear.GetEquippedByType(_gear.Type);
        // Equipped means the slot for this gear's type holds this exact UID; another piece with
        // the same GearId does not count.
        return equipped != null && equipped.UID == _gear.UID;
    }

    private bool IsOwned()
    {
        // Owned means some inventory entry with this GearId has this UID, so a piece that has left
        // the inventory stops counting as owned.
        return Player.Current.Gear.GetInventoryById(_gear.GearId).Exists(g => g.UID == _gear.UID);
    }

    public void Equip()
    {
        if (_gear != null)
        {
            Player.Current.Gear.TryEquip(_gear.UID);
        }
    }

    public void ShowDetails()
    {
        PopupManager.Instance.Push(PopupGear.Create(_gear));
    }

    public void ShowSell()
    {
        // Only owned gear that isn't equipped can be offered for sale.
        if (IsOwned() && !IsEquipped())
        {
            PopupManager.Instance.Push(PopupGearSell.Create(_gear));
        }
    }

    /// <summary>
    /// The refill amount is the gap to MaxQuantity: a charge of 3 with a maximum of 10 asks for 7.
    /// </summary>
    public void Refill()
    {
        // Only a limited charge below its maximum is refilled: an unlimited one stays as it is.
        if (_gear.Charge < _gear.Config.MaxQuantity) Player.Current.Gear.Refill(_gear, _gear.Config.MaxQuantity - _gear.Charge);
    }
}
