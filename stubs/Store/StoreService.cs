// Stands in for the app store's in-app purchase service: nothing is paid, so a purchase fails unless a test's
// own call has allowed it first.
using System;
using System.Collections.Generic;

namespace Store
{
    public static class StoreService
    {
        private static List<string> _allowed = new List<string>();

        /// <summary>
        /// Products bought, oldest first.
        /// </summary>
        public static readonly List<string> Purchased = new List<string>();

        public static void Reset()
        {
            _allowed.Clear();
            Purchased.Clear();
        }

        /// <summary>
        /// Lets the next purchase of the product go through (a test's call).
        /// </summary>
        public static void AllowPurchase(string productId)
        {
            _allowed.Add(productId);
        }

        /// <summary>
        /// Buys the product: onSuccess with its id when allowed, else onFailure with the reason.
        /// </summary>
        public static void Purchase(string productId, Action<string> onSuccess, Action<string> onFailure)
        {
            if (_allowed.Remove(productId))
            {
                Purchased.Add(productId);
                if (onSuccess != null) onSuccess(productId);
            }
            else if (onFailure != null)
            {
                onFailure("unpaid");
            }
        }
    }
}
