/*
 * Receives the answer to a store products request and turns it into a yes or no for the caller. On
 * success the first product is stored in SkuDetails before the callback fires with true, so the
 * caller can read it inside that callback. A null or empty list, an exception or a store error all
 * report false.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Com.Revenuecat.Purchases;
using Com.Revenuecat.Purchases.Interfaces;
using Com.Revenuecat.Purchases.Models;

namespace JaltaRix.Droid.Implementations
{
    public class GetStoreProductsCallback : Java.Lang.Object, IGetStoreProductsCallback
    {
        public IStoreProduct SkuDetails;

        public System.Action<bool> _onReceiveSkuCallback;

        public GetStoreProductsCallback(System.Action<bool> onReceiveSkuCallback)
        {
            _onReceiveSkuCallback = onReceiveSkuCallback;
        }

        public void OnReceived(IList<IStoreProduct> skuDetails)
        {
            try
            {
                if (skuDetails != null && skuDetails.Count > 0)
                {
                    SkuDetails = skuDetails.First();
                    _onReceiveSkuCallback(true);
                }
                else
                {
                    _onReceiveSkuCallback(false);
                }
            }
            catch (Exception)
            {
                _onReceiveSkuCallback(false);
            }
        }

        public void OnError(PurchasesError error)
        {            
             _onReceiveSkuCallback(false);
        }
    }
}
