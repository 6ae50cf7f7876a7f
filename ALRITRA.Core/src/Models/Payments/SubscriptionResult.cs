/*
 * The constructor sets only success, message and subscription, so the transaction IDs and
 * PaymentResult stay null until assigned.
 */
using ALRITRA.Core.Models.Subscription;

namespace ALRITRA.Core.Models.Payments
{
    public class SubscriptionResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public string OriginalTransactionId { get; set; }
        public string TransactionId { get; set; }
        /// <summary>
        /// The type is written as Subscription.Subscription because a bare Subscription here
        /// resolves to the enclosing namespace, not the class.
        /// </summary>
        public Subscription.Subscription Subscription { get; set; }

        public PaymentResult PaymentResult { get; set; }

        public SubscriptionResult(bool success, string message, Subscription.Subscription subscription)
        {
            Success = success;
            Message = message;
            Subscription = subscription;
        }
    }
}
