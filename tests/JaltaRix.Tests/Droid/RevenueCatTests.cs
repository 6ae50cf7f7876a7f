using System.Collections.Generic;
using System.Linq;
using Android.App;
using Com.Revenuecat.Purchases;
using Com.Revenuecat.Purchases.Interfaces;
using Com.Revenuecat.Purchases.Models;
using JaltaRix.Droid.Helpers;
using JaltaRix.Droid.Implementations;
using Xunit;

namespace JaltaRix.Tests.Droid
{
    /// <summary>The head's RevenueCat callbacks and customer-info conversion, on the billing stand-in.</summary>
    [Collection("Settings")]
    public class RevenueCatTests : System.IDisposable
    {
        public RevenueCatTests() => PlayStore.Reset();

        public void Dispose() => PlayStore.Reset();

        static Purchases Configure(string appUserId) =>
            Purchases.Configure(new PurchasesConfiguration(new PurchasesConfiguration.Builder(new Activity(), "goog_key").AppUserID(appUserId)));

        [Fact]
        public void CustomerInfo_IsFlattened_SubscriptionAsEntitlementInBothLists_MinutesAsTransaction()
        {
            PlayStore.Offer("premium_monthly", subscription: true);
            PlayStore.Offer("minutes_60", subscription: false);
            var purchases = Configure("tpuser42");
            Buy(purchases, "premium_monthly", subscription: true);
            var info = Buy(purchases, "minutes_60", subscription: false);

            var useful = info.ConvertToUsefulCustomerInfo();

            Assert.Equal("tpuser42", useful.OriginalAppUserId);
            Assert.Equal(new[] { "premium_monthly" }, useful.ActiveSubscriptions);
            Assert.Equal(new[] { "minutes_60", "premium_monthly" }, useful.AllPurchasedSkus.OrderBy(s => s));
            Assert.Equal(new[] { "premium_monthly" }, useful.AllExpirationDatesByProduct.Keys);
            Assert.Equal(info.AllExpirationDatesByProduct["premium_monthly"].ToString(), useful.AllExpirationDatesByProduct["premium_monthly"]);
            Assert.Equal(2, useful.AllPurchaseDatesByProduct.Count);
            Assert.Null(useful.ManagementUrl);

            var active = useful.Entitlements.Active["premium_monthly"];
            Assert.NotSame(active, useful.Entitlements.All["premium_monthly"]);
            Assert.Equal(("PLAY_STORE", "NORMAL", "PURCHASED", true), (active.Store, active.PeriodType, active.OwnershipType, active.IsActive));
            Assert.Null(active.BillingIssueDetectedAt);

            var minutes = Assert.Single(useful.NonSubscriptionTransactions);
            Assert.Equal("minutes_60", minutes.ProductId);
            Assert.Equal(info.NonSubscriptionTransactions[0].PurchaseDate.ToString(), minutes.PurchaseDate);
        }

        static CustomerInfo Buy(Purchases purchases, string sku, bool subscription)
        {
            var products = new GetStoreProductsCallback(_ => { });
            if (subscription)
                purchases.GetSubscriptionSkus(new List<string> { sku }, products);
            else
                purchases.GetNonSubscriptionSkus(new List<string> { sku }, products);
            var bought = new Bought();
            purchases.PurchaseProduct(new Activity(), products.SkuDetails, bought);
            return bought.Info;
        }

        sealed class Bought : Java.Lang.Object, IPurchaseCallback
        {
            public CustomerInfo Info;

            public void OnCompleted(StoreTransaction storeTransaction, CustomerInfo customerInfo) => Info = customerInfo;

            public void OnError(PurchasesError error, bool userCancelled) => throw new System.InvalidOperationException(error.Message);
        }
    }
}
