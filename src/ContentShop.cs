/*
 * Builds the shop screen from its resource prefab and fills its scroll view with one shop widget
 * per shop id, coins first and then cash. Each call to Setup adds another full set of widgets.
 */
using UnityEngine;
using UnityEngine.UI;

// Shop content, selectable with footer
public class ContentShop : ContentMenu {

    // - Fields -

    [SerializeField] private ScrollRect _scrollRect;

    // - Methods -

    // Create from prefab
    public static ContentShop Create() {
        // The prefab is loaded from Resources by the class's type name, so the asset must be named
        // ContentShop.
        GameObject go = Instantiate(Resources.Load(typeof(ContentShop).ToString())) as GameObject;
        return go.GetComponent<ContentShop>().Setup();
    }

    // Setup
    public ContentShop Setup() {
        foreach (string shopId in new string[] { "coins", "cash" }) {
            WidgetShop shop = (Instantiate(Resources.Load(typeof(WidgetShop).ToString())) as GameObject).GetComponent<WidgetShop>();
            shop.transform.SetParent(_scrollRect.content, false);
            shop.Setup(shopId);
        }
        return this;
    }
}
