/*
 * Customize shop menu that fills its container with one shop item widget per customize product.
 * Setup looks up products "productCustomize1" through "productCustomize3" and skips any whose
 * config is not valid. Nothing is added when no container is assigned.
 */
using UnityEngine;
using Lockstep;
using Core.Config;

public class ContentCustomizeShop : ContentMenu
{
	// serializable fields
	[SerializeField]
	private RectTransform _container;

	// static methods
	public static ContentCustomizeShop Create ()
	{
		GameObject instance = Instantiate (Resources.Load (typeof(ContentCustomizeShop).ToString ())) as GameObject;
	
		return instance.GetComponent<ContentCustomizeShop> ().Setup ();
	}

	private ContentCustomizeShop Setup ()
	{
		if (_container != null) {
			for(int i=0; i<3; i++)
				AddWidget ("productCustomize" + (i+1));
		}
		return this;
	}

	private void AddWidget (string productId)
	{
		ProductConfig productConfig = Databases.ProductDB.GetConfig (productId);
		if (productConfig.IsValid()) {
			WidgetCustomizeShopItem widget = WidgetCustomizeShopItem.Create (productConfig);
			widget.transform.SetParent (_container, false);
		}
	}
}
