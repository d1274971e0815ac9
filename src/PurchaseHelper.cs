using System;
using UnityEngine;

/// <summary>
/// Spends the player's loot and buys shop products.
/// </summary>
public static class PurchaseHelper
{
    /// <summary>
    /// A null or zero price is free.
    /// </summary>
    public static bool CanAfford(Price price)
    {
        return price == null || price.Amount <= 0 || Player.Current.Loot.Get(price.LootId).Amount >= price.Amount;
    }

    /// <summary>
    /// Removes the price from the player's loot and calls onSuccess, or calls onFailure on the next
    /// frame when the player cannot afford it (callers disable their button after the call and
    /// count on onFailure to enable it again). Either callback may be null.
    /// </summary>
    public static void TryExpense(Price price, Action onSuccess, Action onFailure, EventContext context)
    {
        if (CanAfford(price))
        {
            if (price != null && price.Amount > 0)
            {
                Player.Current.Loot.Add(new Inventory(price.LootId, -price.Amount), context);
            }
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
        else if (onFailure != null)
        {
            ProxyCoroutine.Instance.YieldAndExecute(onFailure);
        }
    }

    /// <summary>
    /// A real-money product goes through the store, a loot-priced one is paid from the loot. Once
    /// paid, the purchase event is raised; RewardManager redeems the product's reward on it and
    /// the shop profile records it.
    /// </summary>
    public static void TryProductPurchase(ProductConfig product)
    {
        Action purchased = delegate {
            // Created if needed, so the reward is not lost when nothing has started it yet.
            RewardManager rewards = AutoSingleton<RewardManager>.Instance;
            GameEvents.OnProductPurchase(product);
        };

        if (product.IsIAP())
        {
            AutoSingleton<IAPManager>.Instance.Purchase(product, purchased);
        }
        else
        {
            TryExpense(product.Price, purchased, delegate {
                Debug.LogWarning("Cannot afford product " + product.Id);
            }, null);
        }
    }
}
