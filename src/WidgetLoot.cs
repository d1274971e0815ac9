using UnityEngine;
using TMPro;

/// <summary>
/// Shows an amount of one loot id with its inline sprite; UpdateAmount counts up or down to the
/// new amount.
/// </summary>
public class WidgetLoot : MonoBehaviour
{
    private const float UPDATE_DURATION = 0.5f;

    [SerializeField]
    private TextMeshProUGUI _label;

    protected string _lootId;
    protected int _lastAmount;
    protected bool _updating;
    protected int _updatedAmount;

    private int _updateFrom;
    private float _updateTime;

    public TextMeshProUGUI Label
    {
        get { return _label; }
    }

    public void Setup(Inventory inventory)
    {
        _lootId = inventory.LootId;
        SetAmount(inventory.Amount);
    }

    /// <summary>
    /// Counts from the shown amount to the given one over half a second; an amount given while
    /// counting becomes the new target.
    /// </summary>
    protected void UpdateAmount(int amount)
    {
        _updatedAmount = amount;
        if (!_updating)
        {
            _updating = true;
            _updateFrom = _lastAmount;
            _updateTime = 0f;
        }
    }

    private void Update()
    {
        if (_updating)
        {
            _updateTime += Time.unscaledDeltaTime;
            if (_updateTime >= UPDATE_DURATION)
            {
                _updating = false;
                SetAmount(_updatedAmount);
            }
            else
            {
                SetAmount(Mathf.RoundToInt(Mathf.Lerp(_updateFrom, _updatedAmount, _updateTime / UPDATE_DURATION)));
            }
        }
    }

    protected virtual void SetAmount(int amount)
    {
        _lastAmount = amount;
        if (_label != null)
        {
            _label.text = InlineSpriteHelper.GetTMProSprite(_lootId) + amount;
        }
    }
}
