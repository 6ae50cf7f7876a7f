/*
 * Holds a user's customer, subscription and plan identifiers, together with the payment token for
 * one transaction.
 */
namespace ALRITRA.Core.Models.Subscription
{
    public class CTTransaction
    {
        public int UserID { get; set; }
        public string CustomerID { get; set; }
        public string SubscriptionID { get; set; }
        public string PlanName { get; set; }
        public string PaymentToken { get; set; }
    }

}
