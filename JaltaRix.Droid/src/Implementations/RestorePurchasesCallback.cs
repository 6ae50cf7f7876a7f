/*
 * Turns a RevenueCat customer-info callback into a two-flag .NET action: the first flag says
 * whether customer info arrived, the second whether it lists any active subscription. A null
 * callback, an error report or an exception while reading the info all produce (false, false), and
 * exceptions are also sent to RaygunHelper.
 */
using Com.Revenuecat.Purchases;
using Com.Revenuecat.Purchases.Interfaces;
using System;

namespace JaltaRix.Droid.Implementations
{
	public class RestorePurchasesCallback : Java.Lang.Object, IReceiveCustomerInfoCallback
    {
		private Action<bool, bool> _onReceived;
        public RestorePurchasesCallback(Action<bool, bool> onReceived)
        {
			_onReceived = onReceived;
        }

		public void OnReceived(CustomerInfo customerInfo)
		{
            try
            {
				if (this._onReceived != null)
				{
					if(customerInfo == null)
                    {
                        this._onReceived(false, false);
                        return;
                    }
                    // One or more active subscriptions gives (true, true), and zero gives (true,
                    // false).
                    if (customerInfo.ActiveSubscriptions.Count >= 1)
					{
						_onReceived(true, true);
					}
					else
                    {
                        _onReceived(true, false);
                    }
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				if (this._onReceived != null)
                {
					_onReceived(false,false);
                }
			}
		}

		public void OnError(PurchasesError error)
        {
            if (this._onReceived != null)
            {
                _onReceived(false, false);
            }
        }
	}
}
