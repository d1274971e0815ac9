using UnityEngine;

/// <summary>
/// The frame of a fish of each rarity: only the one matching the fish's rarity is shown.
/// </summary>
public class WidgetFishRarity : MonoBehaviour
{
    [SerializeField]
    private GameObject _common;

    [SerializeField]
    private GameObject _uncommon;

    [SerializeField]
    private GameObject _rare;

    [SerializeField]
    private GameObject _epic;

    [SerializeField]
    private GameObject _legendary;

    public void Setup(Rarity rarity)
    {
        Show(_common, rarity == Rarity.Common);
        Show(_uncommon, rarity == Rarity.Uncommon);
        Show(_rare, rarity == Rarity.Rare);
        Show(_epic, rarity == Rarity.Epic);
        Show(_legendary, rarity == Rarity.Legendary);
    }

    private void Show(GameObject frame, bool show)
    {
        if (frame != null)
        {
            frame.SetActive(show);
        }
    }
}
