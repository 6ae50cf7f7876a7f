// Stand-in for the RevenueCat Purchases Android binding (Com.Revenuecat.Purchases): Purchases, its configuration and
// callback interfaces. No registry here serves it. A billing stand-in: the store behind it is PlayStore, which
// offers no products and holds no purchases, so every customer is unpaid and store lookups and purchases fail with
// StoreProblemError. Callbacks are answered at once.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Com.Revenuecat.Purchases.Interfaces;
using Com.Revenuecat.Purchases.Models;

namespace Com.Revenuecat.Purchases
{
    [Register("com/revenuecat/purchases/PurchasesConfiguration", DoNotGenerateAcw = true)]
    public class PurchasesConfiguration : Java.Lang.Object
    {
        public PurchasesConfiguration(Builder builder)
        {
            if (builder == null) throw new ArgumentNullException(nameof(builder));
            Context = builder.Context;
            ApiKey = builder.ApiKey;
            AppUserId = builder.AppUserId;
        }

        public Context Context { get; }
        public string ApiKey { get; }
        public string AppUserId { get; }

        [Register("com/revenuecat/purchases/PurchasesConfiguration$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context, string apiKey)
            {
                Context = context ?? throw new ArgumentNullException(nameof(context));
                ApiKey = apiKey ?? throw new ArgumentNullException(nameof(apiKey));
            }

            internal Context Context { get; }
            internal string ApiKey { get; }
            internal string AppUserId { get; private set; }

            public Builder AppUserID(string appUserID)
            {
                AppUserId = appUserID;
                return this;
            }
        }
    }

    [Register("com/revenuecat/purchases/Purchases", DoNotGenerateAcw = true)]
    public sealed class Purchases : Java.Lang.Object
    {
        static Purchases shared;

        Purchases(string appUserId) { AppUserID = appUserId; }

        public static bool IsConfigured => shared != null;

        public static Purchases SharedInstance =>
            shared ?? throw new Java.Lang.IllegalStateException("There is no singleton instance. Make sure you configure Purchases before trying to get the default instance.");

        /// <summary>The current user: the one configured or logged in, else an anonymous id.</summary>
        public string AppUserID { get; private set; }

        public static Purchases Configure(PurchasesConfiguration configuration)
        {
            if (configuration == null) throw new ArgumentNullException(nameof(configuration));
            // Unlike the SDK, which saves the anonymous ID on the device and reuses it on later
            // launches, this stub makes a new anonymous ID on every Configure call that has no app
            // user ID, so each such call gives a different customer.
            shared = new Purchases(configuration.AppUserId ?? "$RCAnonymousID:" + Guid.NewGuid().ToString("N"));
            PlayStore.Seen(shared.AppUserID);
            return shared;
        }

        public void LogIn(string newAppUserID, ILogInCallback callback)
        {
            if (string.IsNullOrWhiteSpace(newAppUserID))
            {
                callback.OnError(new PurchasesError(PurchasesErrorCode.ConfigurationError, "Invalid appUserID"));
                return;
            }
            AppUserID = newAppUserID;
            bool created = PlayStore.Seen(newAppUserID);
            callback.OnReceived(PlayStore.CustomerInfoOf(newAppUserID), created);
        }

        public void GetCustomerInfo(IReceiveCustomerInfoCallback callback) =>
            callback.OnReceived(PlayStore.CustomerInfoOf(AppUserID));

        /// <summary>
        /// Unlike the SDK, which reads the purchase history from Google Play and syncs it before
        /// answering, this asks no store and passes the callback the same customer info that
        /// GetCustomerInfo gives.
        /// </summary>
        public void RestorePurchases(IReceiveCustomerInfoCallback callback) =>
            callback.OnReceived(PlayStore.CustomerInfoOf(AppUserID));

        public void GetSubscriptionSkus(IList<string> skus, IGetStoreProductsCallback callback) =>
            callback.OnError(PlayStore.Unavailable());

        public void GetNonSubscriptionSkus(IList<string> skus, IGetStoreProductsCallback callback) =>
            callback.OnError(PlayStore.Unavailable());

        public void PurchasePackage(Activity activity, Package packageToPurchase, IPurchaseCallback listener) =>
            listener.OnError(PlayStore.Unavailable(), false);

        public void PurchasePackage(Activity activity, Package packageToPurchase, UpgradeInfo upgradeInfo, IProductChangeCallback listener) =>
            listener.OnError(PlayStore.Unavailable(), false);

        public void PurchaseProduct(Activity activity, IStoreProduct storeProduct, IPurchaseCallback callback) =>
            callback.OnError(PlayStore.Unavailable(), false);
    }
}

namespace Com.Revenuecat.Purchases.Interfaces
{
    [Register("com/revenuecat/purchases/interfaces/PurchaseErrorCallback", "", "Com.Revenuecat.Purchases.Interfaces.IPurchaseErrorCallbackInvoker")]
    public interface IPurchaseErrorCallback : IJavaObject, IDisposable
    {
        void OnError(PurchasesError error, bool userCancelled);
    }

    [Register("com/revenuecat/purchases/interfaces/PurchaseCallback", "", "Com.Revenuecat.Purchases.Interfaces.IPurchaseCallbackInvoker")]
    public interface IPurchaseCallback : IPurchaseErrorCallback
    {
        void OnCompleted(StoreTransaction storeTransaction, CustomerInfo customerInfo);
    }

    [Register("com/revenuecat/purchases/interfaces/ProductChangeCallback", "", "Com.Revenuecat.Purchases.Interfaces.IProductChangeCallbackInvoker")]
    public interface IProductChangeCallback : IPurchaseErrorCallback
    {
        void OnCompleted(StoreTransaction storeTransaction, CustomerInfo customerInfo);
    }

    [Register("com/revenuecat/purchases/interfaces/ReceiveCustomerInfoCallback", "", "Com.Revenuecat.Purchases.Interfaces.IReceiveCustomerInfoCallbackInvoker")]
    public interface IReceiveCustomerInfoCallback : IJavaObject, IDisposable
    {
        void OnReceived(CustomerInfo customerInfo);
        void OnError(PurchasesError error);
    }

    [Register("com/revenuecat/purchases/interfaces/LogInCallback", "", "Com.Revenuecat.Purchases.Interfaces.ILogInCallbackInvoker")]
    public interface ILogInCallback : IJavaObject, IDisposable
    {
        void OnReceived(CustomerInfo customerInfo, bool created);
        void OnError(PurchasesError error);
    }

    [Register("com/revenuecat/purchases/interfaces/GetStoreProductsCallback", "", "Com.Revenuecat.Purchases.Interfaces.IGetStoreProductsCallbackInvoker")]
    public interface IGetStoreProductsCallback : IJavaObject, IDisposable
    {
        void OnReceived(IList<IStoreProduct> storeProducts);
        void OnError(PurchasesError error);
    }
}
