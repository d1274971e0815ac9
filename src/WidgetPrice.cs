using UnityEngine;
using TMPro;

/// <summary>
/// A price: its loot's inline sprite and amount. No price shows nothing.
/// </summary>
public class WidgetPrice : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _label;

    public void Setup(Price price)
    {
        if (_label != null)
        {
            _label.text = price != null ? InlineSpriteHelper.GetTMProSprite(price.LootId) + price.Amount : string.Empty;
        }
    }
}
