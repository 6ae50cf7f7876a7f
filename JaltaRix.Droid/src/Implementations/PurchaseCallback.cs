/*
 * Receives the outcome of a store purchase and reports it through one callback that takes an order
 * ID, a cancelled flag and an exception. For a completed purchase, the receipt JSON, signature and
 * purchase token are saved through IStoreReceiptService before the order ID is reported. Errors
 * report a cancellation as cancelled with no exception. Any other failure is reported as an
 * exception tagged with the user ID and offering.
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
    public class PurchaseCallback : Java.Lang.Object, IPurchaseCallback, IPurchaseErrorCallback
    {
        public Action<string, bool, Exception> _onPurchaseCompleteCallback;

        string _offering;

        bool _disposed = false;

        SafeHandle _safeHandle = new SafeFileHandle(IntPtr.Zero, true);

        public PurchaseCallback(Action<string, bool, Exception> onPurchaseCompleteCallback, string offering)
        {
            _onPurchaseCompleteCallback = onPurchaseCompleteCallback;
            _offering = offering;
        }

        /// <summary>
        /// Callers cannot await this async void method, so its try block is the only place its
        /// failures are handled.
        /// </summary>
        public async void OnCompleted(StoreTransaction purchase, CustomerInfo purchaserInfo)
        {
            try
            {
                var purchaseOriginalJson = purchase.OriginalJson.ToString();

                if (!string.IsNullOrWhiteSpace(purchaseOriginalJson))
                {
                    var storeReceiptService = Startup.ServiceProvider.GetService<IStoreReceiptService>();
                    await storeReceiptService.SaveReceiptAsync(purchaseOriginalJson, StoreType.RevenueCat, purchase.Signature, purchase.PurchaseToken);
                }

                // Reached only after the receipt save finishes, so success is reported once the
                // receipt is stored, or skipped because it was blank.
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
                if (error.Code == PurchasesErrorCode.PurchaseCancelledError)
                {
                    _onPurchaseCompleteCallback(string.Empty, true, null);
                }
                else
                {
                    var e = new Exception(error.Message)
                    {
                        Data = { { "userId", AppSettings.UserID }, { "offering", _offering } }
                    };

                    _onPurchaseCompleteCallback(string.Empty, false, e);
                }
            }
            catch (Exception e)
            {
                // A failure here still reaches the caller as a non-cancelled result that carries
                // the exception.
                _onPurchaseCompleteCallback(string.Empty, false, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Dispose may run more than once; only the first call releases the handle, and only
            // when disposing is true.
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
