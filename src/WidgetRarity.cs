using UnityEngine;
using TMPro;

/// <summary>
/// A rarity's name; no rarity shows nothing.
/// </summary>
public class WidgetRarity : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _label;

    public void Setup(Rarity rarity)
    {
        if (_label != null)
        {
            _label.text = rarity == Rarity.None ? string.Empty : rarity.ToString();
        }
    }
}
