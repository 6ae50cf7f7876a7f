/*
 * Receives the outcome of a subscription product change and reports it through one callback that
 * takes an order ID, a cancelled flag and an exception. On completion the store receipt is saved
 * through IStoreReceiptService before the order ID is reported. On error, a user cancellation is
 * reported as cancelled and any other failure as an exception carrying the user ID and offering.
 * Dispose releases a handle field once, guarded by a flag.
 */
using System;
using System.Runtime.InteropServices;
using Com.Revenuecat.Purchases;
using Com.Revenuecat.Purchases.Interfaces;
using Com.Revenuecat.Purchases.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32.SafeHandles;
using JaltaRix.Data;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.Models.Purchases;

namespace JaltaRix.Droid.Implementations
{
    public class ProductChangeCallback : Java.Lang.Object, IProductChangeCallback, IPurchaseErrorCallback
    {
        public Action<string, bool, Exception> _onPurchaseCompleteCallback;

        /// <summary>
        /// Stored only so it can be attached to the exceptions built for errors.
        /// </summary>
        string _offering;

        bool _disposed = false;

        SafeHandle _safeHandle = new SafeFileHandle(IntPtr.Zero, true);

        public ProductChangeCallback(Action<string, bool, Exception> onPurchaseCompleteCallback, string offering)
        {
            _onPurchaseCompleteCallback = onPurchaseCompleteCallback;
            _offering = offering;
        }

        /// <summary>
        /// Callers cannot await this async void method. Every failure, including one from saving
        /// the receipt, is caught and passed to the callback with an empty order ID.
        /// </summary>
        public async void OnCompleted(StoreTransaction purchase, CustomerInfo purchaserInfo)
        {
            try
            {
                var purchaseOriginalJson = purchase.OriginalJson.ToString();

                // A blank receipt skips the save, but the change is still reported as complete
                // with its order ID.
                if (!string.IsNullOrWhiteSpace(purchaseOriginalJson))
                {
                    var storeReceiptService = Startup.ServiceProvider.GetService<IStoreReceiptService>();
                    await storeReceiptService.SaveReceiptAsync(purchaseOriginalJson, StoreType.RevenueCat, purchase.Signature, purchase.PurchaseToken);
                }

                _onPurchaseCompleteCallback(purchase.OrderId, false, null);
            }
            catch (Exception e)
            {
                _onPurchaseCompleteCallback(string.Empty, false, e);
            }
        }

        public void OnError(PurchasesError error, bool p1)
        {
            try
            {
                // A cancellation is not treated as an error: it reports cancelled as true with no
                // exception.
                if (error.Code == PurchasesErrorCode.PurchaseCancelledError)
                {
                    _onPurchaseCompleteCallback(string.Empty, true, null);
                }
                else
                {
                    var e = new Exception(error.Message)
                    {
                        Data =
                        {
                            { "userId", AppSettings.UserID },
                            { "offering", _offering }
                        }
                    };

                    _onPurchaseCompleteCallback(string.Empty, false, e);
                }
            }
            catch (Exception e)
            {
                // An exception raised while building or delivering the error result is only
                // reported in the background, and the callback is not called again.
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose call returns at once, so the handle and the base class are released
            // only once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _safeHandle?.Dispose();
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
