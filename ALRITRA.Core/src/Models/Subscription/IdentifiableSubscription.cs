/*
 * Adds a primary ID, a secondary ID and a payment method ID to the general Subscription model.
 */
namespace ALRITRA.Core.Models.Subscription
{
    public class IdentifiableSubscription : Subscription
    {
        public string Id { get; set; }
        public string SecondaryId { get; set; }
        public string PaymentMethodId { get; set; }
    }
}
