/*
 * Wraps the RevenueCat Purchases SDK for Android. It configures and logs in a customer, reads
 * customer info, buys subscriptions and one-off products, switches subscriptions and restores
 * purchases. Buying takes two steps: a Setup method requests store product details with a
 * GetStoreProductsCallback kept in _getSkusResponseListener, and the matching Do method then
 * builds the purchase from that listener's SkuDetails. SDK results arrive on the Java callback
 * classes below, which turn them into calls of the caller's Action delegates. Most entry points
 * first check IsUserLoggedIn and report failure without calling the SDK when it is false.
 */
using System;
using Android.App;
using Android.Gms.Common;
using Java.Lang;
using System.Text.Json;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Com.Revenuecat.Purchases;
using Com.Revenuecat.Purchases.Interfaces;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using ALRITRA.Core.Mobile.Models.Logging;
using ALRITRA.Core.Models.Logging;
using ALRITRA.Core.Models.Purchases;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Services.Interfaces;
using Xamarin.Forms;
using JaltaRix.Data;
using JaltaRix.Droid.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.RevenueCatService))]
namespace JaltaRix.Droid.Implementations
{
    /// <summary>
    /// Holds state between calls: the listener from the last Setup call is what the next Do call
    /// buys with, so Setup and Do must run on the same instance.
    /// </summary>
    public class RevenueCatService : Java.Lang.Object, IRevenueCatService
    {
        /// <summary>
        /// Replaced by every Setup call and blanked (SkuDetails set to null) by
        /// ClearPurchaseClient. The Do methods refuse to run while it is null, but they do not
        /// check its SkuDetails.
        /// </summary>
        private GetStoreProductsCallback _getSkusResponseListener;
        /// <summary>
        /// Configures the SDK only once per process: when Purchases.IsConfigured is already true,
        /// the customerId passed here is ignored, and switching users relies on the LogIn call in
        /// Login.
        /// </summary>
        public void Configure(string customerId)
        {
            try
            {
                if (Purchases.IsConfigured == false)
                {
                    PurchasesConfiguration.Builder configBuilder = new PurchasesConfiguration.Builder(Android.App.Application.Context, AppSettings.GoogleRCKey)
                        .AppUserID(customerId);

                    PurchasesConfiguration configuration = new PurchasesConfiguration(configBuilder);
                    Purchases.Configure(configuration);
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// With AppSettings.UserID zero it answers (false, "") at once without touching the SDK.
        /// Otherwise it makes sure the SDK is configured with the purchase customer ID and logs
        /// that ID in; LoginCallback delivers the result.
        /// </summary>
        public void Login(System.Action<bool, string> onLoginComplete)
        {
            try
            {
                if (AppSettings.UserID == 0)
                {
                    onLoginComplete.Invoke(false, string.Empty);
                    return;
                }
                var customerId = PurchaseHelper.GetPurchaseCustomerID();
                Configure(customerId);
                Purchases.SharedInstance.LogIn(customerId, new LoginCallback(onLoginComplete));
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // The callback also gets false on an exception, so a caller is always answered
                // when this method fails.
                onLoginComplete.Invoke(false, string.Empty);
            }
        }

        /// <summary>
        /// On success this reports the SDK's current app user ID, not an ID read from the returned
        /// customer info.
        /// </summary>
        public void GetCurrentPurchaserID(System.Action<bool, string> onGetPurchaserComplete)
        {
            Purchases.SharedInstance.GetCustomerInfo(new ReceiveCustomerInfoCallback(onGetPurchaserComplete));
        }


        /// <summary>
        /// Success reports the count of customerInfo.AllPurchasedSkus; see
        /// GetCurrentPurchaserProductCountCallback.
        /// </summary>
        public void GetCurrentPurchaserProductCount(System.Action<bool, int> onGetProductCountComplete)
        {
            Purchases.SharedInstance.GetCustomerInfo(new GetCurrentPurchaserProductCountCallback(onGetProductCountComplete));
        }

        /// <summary>
        /// True only when the app has a non-zero UserID and the SDK's app user ID equals
        /// PurchaseHelper.GetPurchaseCustomerID(). Example: after the app user changes but before
        /// Login runs again, the two IDs differ and every purchase method reports failure.
        /// </summary>
        public bool IsUserLoggedIn()
        {
            if (AppSettings.UserID == 0)
            {
                return false;
            }else if(Purchases.SharedInstance.AppUserID == PurchaseHelper.GetPurchaseCustomerID()){
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Step one of a subscription purchase. It blanks the old details, binds a new listener to
        /// callback and asks the SDK for subscription details of the single product ID; callback is
        /// handed to that listener rather than called here on success.
        /// </summary>
        public void SetupSubscriptionPurchase(PurchaseInstance subscription, System.Action<bool> callback)
        {
            try
            {
                if (IsUserLoggedIn())
                {
                    // Blanks the previous listener's details before it is replaced.
                    ClearPurchaseClient();


                    string productId = subscription.GetProductID();

                    _getSkusResponseListener = new GetStoreProductsCallback(callback);
                    System.Collections.Generic.List<string> skus = new System.Collections.Generic.List<string>();
                    skus.Add(productId);
                    Purchases.SharedInstance.GetSubscriptionSkus(skus, _getSkusResponseListener);
                }
                else
                {
                    callback.Invoke(false);
                    return;
                }  
            }
            catch (System.Exception ex)
            {
                // On failure the current listener's details are blanked and callback gets false.
                RaygunHelper.SendInBackground(ex);
                ClearPurchaseClient();
                callback.Invoke(false);
            }
        }

        /// <summary>
        /// Same steps as SetupSubscriptionPurchase; the upgrade itself differs only in
        /// DoSubscriptionUpgrade.
        /// </summary>
        public void SetupSubscriptionUpgrade(PurchaseInstance subscription, System.Action<bool> callback)
        {
            try
            {
                if (IsUserLoggedIn())
                {
                    ClearPurchaseClient();

                    string productId = subscription.GetProductID();

                    _getSkusResponseListener = new GetStoreProductsCallback(callback);
                    System.Collections.Generic.List<string> skus = new System.Collections.Generic.List<string>();
                    skus.Add(productId);
                    Purchases.SharedInstance.GetSubscriptionSkus(skus, _getSkusResponseListener);
                }
                else
                {
                    callback.Invoke(false);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPurchaseClient();
                callback.Invoke(false);
            }
        }

        /// <summary>
        /// Step two after SetupSubscriptionPurchase. A missing package ID, product ID or listener
        /// reports ("", false, null); the null third argument separates this from a thrown failure,
        /// which passes the exception.
        /// </summary>
        public void DoSubscriptionPurchase(
            PurchaseInstance subscription, 
            System.Action<string, bool, System.Exception> onPurchaseCompleteCallback)
        {
            try
            {
                if (IsUserLoggedIn())
                {
                    if (string.IsNullOrEmpty(subscription.GetPackageID()) || 
                        string.IsNullOrEmpty(subscription.GetProductID()) || 
                        _getSkusResponseListener == null)
                    {
                        onPurchaseCompleteCallback.Invoke(string.Empty, false, null);
                        return;
                    }

                    // The SDK's purchase flow is launched from MainActivity.CurrentInstance.
                    var activity = MainActivity.CurrentInstance;

                    // Create a Package object with details about the purchase
                    var package = new Com.Revenuecat.Purchases.Package(subscription.GetPackageID(), PackageType.Monthly, _getSkusResponseListener.SkuDetails, subscription.GetProductID());

                    // The callback is given the product ID along with the caller's delegate.
                    var purchaseCallback = new PurchaseCallback(onPurchaseCompleteCallback, subscription.GetProductID());

                    Purchases.SharedInstance.PurchasePackage(
                        activity, 
                        package,
                        purchaseCallback
                        );
                }
                else
                {
                    onPurchaseCompleteCallback.Invoke(string.Empty, false, null);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPurchaseClient();
                onPurchaseCompleteCallback.Invoke(string.Empty, false, ex);
            }
        }

        /// <summary>
        /// Like DoSubscriptionPurchase, but it also needs the old product ID and passes an
        /// UpgradeInfo so the purchase replaces that subscription.
        /// </summary>
        public void DoSubscriptionUpgrade(
            PurchaseInstance subscription, 
            System.Action<string, bool, System.Exception> onUpgradeCompleteCallback)
        {
            try
            {
                if (IsUserLoggedIn())
                {
                    if (string.IsNullOrEmpty(subscription.GetPackageID()) ||
                        string.IsNullOrEmpty(subscription.GetProductID()) ||
                        _getSkusResponseListener == null ||
                        string.IsNullOrEmpty(subscription.GetOldProductID())
                        )
                    {
                        onUpgradeCompleteCallback.Invoke(string.Empty, false, null);
                        return;
                    }

                    var activity = MainActivity.CurrentInstance;

                    // Create a Package object with details about the purchase
                    var package = new Com.Revenuecat.Purchases.Package(subscription.GetPackageID(), PackageType.Monthly, _getSkusResponseListener.SkuDetails, subscription.GetProductID());

                    // The second UpgradeInfo argument must be a Java Integer; the cast through
                    // Java.Lang.Object converts the C# literal into one.
                    var upgradeInfo = new UpgradeInfo(subscription.GetOldProductID(), (Integer)(Java.Lang.Object)1);

                    var changeCallback = new ProductChangeCallback(onUpgradeCompleteCallback, subscription.GetProductID());

                    Purchases.SharedInstance.PurchasePackage(
                        activity,
                        package,
                        upgradeInfo,
                        changeCallback
                        );
                }
                else
                {
                    onUpgradeCompleteCallback.Invoke(string.Empty, false, null);
                    return;
                }
            }
            catch(System.Exception ex)
            {
                // Unlike the other catches, this one does not report to RaygunHelper; the
                // exception goes only to the callback.
                ClearPurchaseClient();
                onUpgradeCompleteCallback.Invoke(string.Empty, false, ex);
            }
        }

        /// <summary>
        /// One-off product version of the setup: the same listener handling, but the details come
        /// from GetNonSubscriptionSkus.
        /// </summary>
        public void SetupProductPurchase(PurchaseInstance product, System.Action<bool> callback)
        {
            try
            {
                if (IsUserLoggedIn())
                {
                    ClearPurchaseClient();

                    string productId = product.GetProductID();

                    _getSkusResponseListener = new GetStoreProductsCallback(callback);
                    System.Collections.Generic.List<string> skus = new System.Collections.Generic.List<string>();
                    skus.Add(productId);
                    Purchases.SharedInstance.GetNonSubscriptionSkus(skus, _getSkusResponseListener);
                }
                else
                {
                    callback.Invoke(false);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPurchaseClient();
                callback.Invoke(false);
            }
        }

        /// <summary>
        /// Needs only the product ID and a listener. It buys the stored SkuDetails directly with
        /// PurchaseProduct, with no Package.
        /// </summary>
        public void DoProductPurchase(
            PurchaseInstance product, 
            System.Action<string, bool, System.Exception> onPurchaseCompleteCallback)
        {
            try
            {
                if (IsUserLoggedIn())
                {
                    if (string.IsNullOrEmpty(product.GetProductID()) ||
                        _getSkusResponseListener == null)
                    {
                        onPurchaseCompleteCallback.Invoke(string.Empty, false, null);
                        return;
                    }

                    var activity = MainActivity.CurrentInstance;

                    var purchaseCallback = new PurchaseCallback(onPurchaseCompleteCallback, product.GetProductID());
                    
                    Purchases.SharedInstance.PurchaseProduct(
                        activity, 
                        _getSkusResponseListener.SkuDetails, 
                        purchaseCallback
                        );
                }
                else
                {
                    onPurchaseCompleteCallback.Invoke(string.Empty, false, null);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPurchaseClient();
                onPurchaseCompleteCallback.Invoke(string.Empty, false, ex);
            }
        }

        /// <summary>
        /// When IsUserLoggedIn is false, or the call throws, the callback is never invoked, so
        /// callers must not wait on it in those cases.
        /// </summary>
        public void RestorePurchases(
            System.Action<bool, bool, System.Exception> onRestoreCompleteCallback)
        {
            try 
            {
                if (IsUserLoggedIn())
                {
                    var restoreCallback = new RestoreSubscriptionsCallback(onRestoreCompleteCallback);
                    Purchases.SharedInstance.RestorePurchases(restoreCallback);
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPurchaseClient();
            }
        }

        /// <summary>
        /// The same restore call with a RestoreMinutesCallback, whose tuple carries the values for
        /// the first two parameters of LogMinutesRestoreAttempt. As with RestorePurchases, there is
        /// no callback when the user is not logged in or on an exception.
        /// </summary>
        public void RestoreMinutes(
            System.Action<bool, bool, System.ValueTuple<string, string>, System.Exception> onRestoreCompleteCallback)
        {
            try
            {
                if (IsUserLoggedIn())
                {
                    var restoreCallback = new RestoreMinutesCallback(onRestoreCompleteCallback);
                    Purchases.SharedInstance.RestorePurchases(restoreCallback);
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPurchaseClient();
            }
        }

        /// <summary>
        /// Minute restores are not logged by their callback; this sends the Minutes record with
        /// StoreType.Google. With no try block, exceptions reach the awaiting caller.
        /// </summary>
        public async Task LogMinutesRestoreAttempt(string originalAppUserId, string usefulCustomerInfoJson, bool successful)
        {
            var storeReceiptService = Startup.ServiceProvider.GetService<IStoreReceiptService>();

            await storeReceiptService.LogReceiptRestore(originalAppUserId, StoreType.Google, usefulCustomerInfoJson, successful, ReceiptRestoreType.Minutes);
        }

        /// <summary>
        /// Must call before every new Purchase Attempt, method resets SkuDetails
        /// which stop receipts from buying the wrong product.
        /// </summary>
        public void ClearPurchaseClient()
        {
            if(_getSkusResponseListener != null)
            {
                _getSkusResponseListener.SkuDetails = null;
            }
        }

        /// <summary>
        /// Reads the SDK's ID directly, with no login check.
        /// </summary>
        public string GetCurrentRCUserID()
        {
            return Purchases.SharedInstance.AppUserID;
        }
    }

    #region Callbacks
    /// <summary>
    /// Turns the SDK login result into (success, app user ID). The created flag is ignored, and
    /// every path does nothing when no delegate was given.
    /// </summary>
    public class LoginCallback : Java.Lang.Object, Com.Revenuecat.Purchases.Interfaces.ILogInCallback
    {
        /// <summary>
        /// Set and cleared here, but read nowhere else in this class.
        /// </summary>
        private CustomerInfo _purchaser;
        private System.Action<bool, string> _onReceived;

        public LoginCallback(System.Action<bool, string> onLoginComplete)
        {
            _onReceived = onLoginComplete;
        }

        /// <summary>
        /// Non-null customer info gives (true, current SDK app user ID); null gives (false, "").
        /// </summary>
        public void OnReceived(CustomerInfo customerInfo, bool created)
        {
            try
            {
                if (_onReceived != null)
                {
                    _purchaser = customerInfo;
                    if (_purchaser != null)
                    {
                        _onReceived.Invoke(true, Purchases.SharedInstance.AppUserID);
                    }
                    
                    else
                    {
                        _onReceived.Invoke(false, string.Empty);
                    }
                }
            }
            catch(System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                _purchaser = null;
                if (_onReceived != null)
                {
                    _onReceived.Invoke(false, string.Empty);
                }
            }
        }

        public void OnError(PurchasesError error)
        {
            if(_onReceived != null)
            {
                _onReceived.Invoke(false, string.Empty);
            }
        }
    }

    /// <summary>
    /// Converts the customer info to JSON (null fields omitted) and logs a Subscriptions restore
    /// before answering the caller. Example: two active subscriptions are logged as successful, and
    /// the caller gets (true, true, null); none is logged as unsuccessful, with (true, false,
    /// null).
    /// </summary>
    public class RestoreSubscriptionsCallback : Java.Lang.Object, Com.Revenuecat.Purchases.Interfaces.IReceiveCustomerInfoCallback
    {
        private System.Action<bool, bool, System.Exception> _onReceived;

        public RestoreSubscriptionsCallback(
            System.Action<bool, bool, System.Exception> onReceived)
        {
            _onReceived = onReceived;
        }

        /// <summary>
        /// async void: the SDK call returns at once and the caller hears only through the delegate;
        /// exceptions, including those after an await, land in the catch below.
        /// </summary>
        public async void OnReceived(CustomerInfo customerInfo)
        {
            try
            {
                UsefulCustomerInfo usefulCustomerInfo = customerInfo.ConvertToUsefulCustomerInfo();

                string usefulCustomerInfoJson = JsonSerializer.Serialize(usefulCustomerInfo,
                        options: new JsonSerializerOptions()
                        {
                            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
                        });
                var storeReceiptService = Startup.ServiceProvider.GetService<IStoreReceiptService>();

                if (customerInfo == null)
                {
                    _onReceived.Invoke(false, false, null);
                }

                // One or more active subscriptions counts as a successful restore.
                if (customerInfo.ActiveSubscriptions.Count >= 1)
                {
                    await storeReceiptService.LogReceiptRestore(customerInfo.OriginalAppUserId, StoreType.Google, usefulCustomerInfoJson, true, ReceiptRestoreType.Subscriptions);
                    _onReceived.Invoke(true, true, null);
                }
                else
                {
                    await storeReceiptService.LogReceiptRestore(customerInfo.OriginalAppUserId, StoreType.Google, usefulCustomerInfoJson, false, ReceiptRestoreType.Subscriptions);
                    _onReceived.Invoke(true, false, null);
                }
            }
            catch (System.Exception ex)
            {
                // When a delegate exists the exception goes to it and is not reported;
                // RaygunHelper sees it only when there is no delegate.
                if (_onReceived != null)
                {
                    _onReceived.Invoke(false, false, ex);
                    return;
                }
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Wraps the SDK error message in an Exception for the caller.
        /// </summary>
        public void OnError(PurchasesError error)
        {
            if (_onReceived != null)
            {
                System.Exception ex = new System.Exception(error.Message);
                _onReceived.Invoke(false, false, ex);
                return;
            }
        }
    }

    /// <summary>
    /// Does not log the restore itself. Success means at least one non-subscription transaction has
    /// one of the three listed product IDs, and the caller gets the original app user ID and JSON
    /// for logging. Example: one transaction of com.dranevel.callminutes.300 gives (true, true,
    /// (id, json), null).
    /// </summary>
    public class RestoreMinutesCallback : Java.Lang.Object, Com.Revenuecat.Purchases.Interfaces.IReceiveCustomerInfoCallback
    {
        private System.Action<bool, bool, System.ValueTuple<string, string>, System.Exception> _onReceived;

        public RestoreMinutesCallback(
            System.Action<bool, bool, ValueTuple<string, string>, System.Exception> onReceived)
        {
            _onReceived = onReceived;
        }

        public async void OnReceived(CustomerInfo customerInfo)
        {
            try
            {
                UsefulCustomerInfo usefulCustomerInfo = customerInfo.ConvertToUsefulCustomerInfo();

                string usefulCustomerInfoJson = JsonSerializer.Serialize(usefulCustomerInfo,
                        options: new JsonSerializerOptions()
                        {
                            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
                        });

                // Exact, case-sensitive matches; a null ProductId throws and reaches the catch.
                var filteredTransactions = usefulCustomerInfo.NonSubscriptionTransactions.Where(t => t.ProductId.Equals("com.dranevel.callminutes.100") || t.ProductId.Equals("com.dranevel.callminutes.300") || t.ProductId.Equals("com.dranevel.callminutes.1200")).ToList();

                if (customerInfo == null)
                {
                    _onReceived.Invoke(false, false, new(null, null), null);
                }

                if (filteredTransactions.Count >= 1)
                {
                    // The first flag is true whenever customer info arrives; the second tells
                    // whether a matching transaction was found.
                    _onReceived.Invoke(true, true, new(customerInfo.OriginalAppUserId, usefulCustomerInfoJson), null);
                }
                else
                {
                    _onReceived.Invoke(true, false, new(customerInfo.OriginalAppUserId, usefulCustomerInfoJson), null);
                }
            }
            catch (System.Exception ex)
            {
                if (_onReceived != null)
                {
                    _onReceived.Invoke(false, false, new(null, null), ex);
                    return;
                }
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void OnError(PurchasesError error)
        {
            if (_onReceived != null)
            {
                System.Exception ex = new System.Exception(error.Message);
                _onReceived.Invoke(false, false, new(null, null), ex);
                return;
            }
        }
    }
    /// <summary>
    /// Same shape as LoginCallback for a plain customer-info fetch: (true, current SDK app user ID)
    /// or (false, "").
    /// </summary>
    public class ReceiveCustomerInfoCallback : Java.Lang.Object, Com.Revenuecat.Purchases.Interfaces.IReceiveCustomerInfoCallback
    {
        private System.Action<bool, string> _onReceived;

        public ReceiveCustomerInfoCallback(System.Action<bool, string> onReceiveComplete)
        {
            _onReceived = onReceiveComplete;
        }

        public void OnReceived(CustomerInfo customerInfo)
        {
            try
            {
                if (_onReceived != null)
                {
                    if (customerInfo != null)
                    {
                        _onReceived.Invoke(true, Purchases.SharedInstance.AppUserID);
                    }
                    else
                    {
                        _onReceived.Invoke(false, string.Empty);
                    }
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                if (_onReceived != null)
                {
                    _onReceived.Invoke(false, string.Empty);
                }
            }
        }

        public void OnError(PurchasesError error)
        {
            if (_onReceived != null)
            {
                _onReceived.Invoke(false, string.Empty);
            }
        }
    }

    
    /// <summary>
    /// Success reports the number of AllPurchasedSkus; every failure reports 0, so 0 with true
    /// means no purchases while 0 with false means the lookup failed.
    /// </summary>
    public class GetCurrentPurchaserProductCountCallback : Java.Lang.Object, Com.Revenuecat.Purchases.Interfaces.IReceiveCustomerInfoCallback
    {
        private System.Action<bool, int> _onReceived;

        public GetCurrentPurchaserProductCountCallback(System.Action<bool, int> onReceiveCompleteForCount)
        {
            _onReceived = onReceiveCompleteForCount;
        }

        public void OnReceived(CustomerInfo customerInfo)
        {
            try
            {
                if (_onReceived != null)
                {
                    if (customerInfo != null)
                    {
                        _onReceived.Invoke(true, customerInfo.AllPurchasedSkus.Count);
                    }

                    else
                    {
                        _onReceived.Invoke(false, 0);
                    }
                }
            }
            catch(System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                if (_onReceived != null)
                {
                    _onReceived.Invoke(false, 0);
                }
            }
        }

        public void OnError(PurchasesError error)
        {
            if(_onReceived != null)
            {
                _onReceived.Invoke(false, 0);
            }
        }
    }
    #endregion
}
