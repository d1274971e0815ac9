using System;
using System.Collections.Generic;
using UnityEngine;
using Store;

/// <summary>
/// In-app purchases through the store. A non-consumable product already bought is not sold again.
/// </summary>
public class IAPManager : AutoSingleton<IAPManager>
{
    private List<string> _nonConsumablePurchases = new List<string>();

    /// <summary>
    /// The list is the shop profile's own, which grows as purchases are made.
    /// </summary>
    public void Setup(List<string> nonConsumablePurchases)
    {
        _nonConsumablePurchases = nonConsumablePurchases;
    }

    public void Purchase(ProductConfig product, Action onSuccess)
    {
        if (!product.IsConsumable && _nonConsumablePurchases.Contains(product.IAPId))
        {
            Debug.LogWarning("Product already owned: " + product.IAPId);
            return;
        }

        StoreService.Purchase(product.IAPId, delegate(string id) {
            onSuccess();
        }, delegate(string error) {
            Debug.LogWarning("Purchase of " + product.IAPId + " failed: " + error);
        });
    }
}
