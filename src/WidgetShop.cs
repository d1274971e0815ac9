/*
 * Rebuilds the shop's product list for a shop id: old items are destroyed, one item is created per
 * product config of that id under the content panel, and the visit is reported through GameEvents.
 * RefreshShopSelected rebuilds only when the id differs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The products of one shop; the shop id is the selected gear type's name.
/// </summary>
public class WidgetShop : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;

    private List<WidgetCustomizeShopItem> _items = new List<WidgetCustomizeShopItem>();

    public string Selected { get; private set; }

    public void Setup(string selectedId)
    {
        Selected = selectedId;

        _items.ForEach(i => Destroy(i.gameObject));
        _items.Clear();

        if (_content != null)
        {
            foreach (ProductConfig product in Databases.ProductDB.GetProductConfigs(selectedId))
            {
                WidgetCustomizeShopItem item = WidgetCustomizeShopItem.Create(product);
                item.transform.SetParent(_content, false);
                _items.Add(item);
            }
        }
        // The visit is reported even when the content panel is missing and nothing was listed.
        GameEvents.OnShopVisited(selectedId, false);
    }

    public void RefreshShopSelected(string id)
    {
        // Reselecting the current shop keeps the existing items and reports no new visit.
        if (id != Selected)
        {
            Setup(id);
        }
    }
}
