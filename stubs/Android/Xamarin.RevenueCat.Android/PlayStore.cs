// Part of the stand-in for the RevenueCat Purchases Android binding (no registry here serves it): the store behind
// the Purchases stand-in. It is not part of the real SDK. On this machine there is no Play Store: no product is
// offered, nothing is bought, so every customer is unpaid. Only a test's own call (Offer) may set otherwise; a
// product offered that way can then be bought, and the purchase shows in the buyer's customer info.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Com.Revenuecat.Purchases.Models;
using Java.Util;

namespace Com.Revenuecat.Purchases
{
    public static class PlayStore
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, bool> offered = new Dictionary<string, bool>();
        static readonly Dictionary<string, List<Purchase>> purchases = new Dictionary<string, List<Purchase>>();
        static readonly Dictionary<string, DateTimeOffset> firstSeen = new Dictionary<string, DateTimeOffset>();

        /// <summary>Whether a store is there to answer; false until a test offers a product.</summary>
        public static bool IsAvailable
        {
            get { lock (gate) return offered.Count > 0; }
        }

        /// <summary>Test-only: the store offers the product (a subscription renews monthly).</summary>
        public static void Offer(string sku, bool subscription)
        {
            if (string.IsNullOrEmpty(sku)) throw new ArgumentException("A product id is needed.", nameof(sku));
            lock (gate) offered[sku] = subscription;
        }

        /// <summary>Test-only: back to no store, no products, no purchases.</summary>
        public static void Reset()
        {
            lock (gate)
            {
                offered.Clear();
                purchases.Clear();
                firstSeen.Clear();
            }
        }

        internal sealed class Purchase
        {
            public string ProductId;
            public string TransactionId;
            public DateTimeOffset PurchasedAt;
            public DateTimeOffset? ExpiresAt;
        }

        sealed class StoreProduct : Java.Lang.Object, IStoreProduct
        {
            public StoreProduct(string sku) { Sku = sku; }

            public string Sku { get; }
        }

        /// <summary>Notes the customer; true when the store had not seen them before.</summary>
        internal static bool Seen(string appUserId)
        {
            lock (gate)
            {
                if (firstSeen.ContainsKey(appUserId))
                    return false;
                firstSeen[appUserId] = DateTimeOffset.UtcNow;
                return true;
            }
        }

        internal static CustomerInfo CustomerInfoOf(string appUserId)
        {
            lock (gate)
            {
                Seen(appUserId);
                var bought = purchases.TryGetValue(appUserId, out var list) ? list.ToList() : new List<Purchase>();
                return new CustomerInfo(appUserId, new Date(firstSeen[appUserId].ToUnixTimeMilliseconds()), bought);
            }
        }

        internal static PurchasesError Unavailable() =>
            new PurchasesError(PurchasesErrorCode.StoreProblemError, "There is no Play Store on this machine.");

        internal static IList<IStoreProduct> ProductsOf(IList<string> skus, bool subscriptions)
        {
            lock (gate)
                return skus.Where(s => offered.TryGetValue(s, out var isSub) && isSub == subscriptions)
                    .Select(s => (IStoreProduct)new StoreProduct(s)).ToList();
        }

        /// <summary>Buys the product for the customer; null (with the error) when the store can't sell it.</summary>
        internal static StoreTransaction Buy(string appUserId, IStoreProduct product, out PurchasesError error, string replacesSku = null)
        {
            lock (gate)
            {
                error = null;
                if (offered.Count == 0)
                {
                    error = Unavailable();
                    return null;
                }
                if (product == null || !offered.TryGetValue(product.Sku, out var subscription))
                {
                    error = new PurchasesError(PurchasesErrorCode.ProductNotAvailableForPurchaseError, "The product is not available for purchase.");
                    return null;
                }
                var now = DateTimeOffset.UtcNow;
                if (!purchases.TryGetValue(appUserId, out var list))
                    purchases[appUserId] = list = new List<Purchase>();
                if (replacesSku != null)
                    foreach (var old in list.Where(p => p.ProductId == replacesSku && p.ExpiresAt > now))
                        old.ExpiresAt = now;
                string orderId = "GPA." + Guid.NewGuid().ToString("N");
                string token = Guid.NewGuid().ToString("N");
                list.Add(new Purchase
                {
                    ProductId = product.Sku,
                    TransactionId = orderId,
                    PurchasedAt = now,
                    ExpiresAt = subscription ? now.AddMonths(1) : (DateTimeOffset?)null,
                });
                string json = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    ["orderId"] = orderId,
                    ["productId"] = product.Sku,
                    ["purchaseTime"] = now.ToUnixTimeMilliseconds(),
                    ["purchaseToken"] = token,
                    ["autoRenewing"] = subscription,
                });
                return new StoreTransaction(orderId, token, new Org.Json.JSONObject(json), string.Empty);
            }
        }
    }
}
