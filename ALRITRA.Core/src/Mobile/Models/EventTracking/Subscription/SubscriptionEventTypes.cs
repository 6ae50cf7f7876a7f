/*
 * String constants for the values of SubscriptionEventProperties.EventType and
 * SubscriptionEventProperties.Store.
 */
namespace ALRITRA.Core.Mobile.Models.EventTracking.Subscription
{
    public static class SubscriptionEventTypes
    {
    	public static string Initial = "initial";	
    	public static string Renewal = "renewal";	
    	public static string Cancellation = "cancellation";	
    	public static string Upgrade = "upgrade";	
    	public static string Downgrade = "downgrade";	
    	public static string Refund = "refund";	
    }
    
    /// <summary>
    /// Store names: the fields named Initial and Renewal hold "apple" and "google", and Stripe
    /// holds "stripe".
    /// </summary>
    public static class SubscriptionStores
    {
    	public static string Initial = "apple";	
    	public static string Renewal = "google";	
        public static string Stripe = "stripe";
    }
}
