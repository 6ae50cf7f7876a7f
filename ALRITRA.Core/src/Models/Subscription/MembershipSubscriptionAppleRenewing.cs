/*
 * Stores a user's renewing Apple subscription: its product, current and original transactions,
 * purchase and expiry dates, tier, and its cancellation, trial and billing-retry state.
 */
using System;

namespace ALRITRA.Core.Models.Subscription
{
    public class MembershipSubscriptionAppleRenewing
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string ProductID { get; set; }
        public string TransactionID { get; set; }
        public string OriginalTransactionID { get; set; }
        public DateTime PurchaseDate { get; set; }
        public DateTime OriginalPurchaseDate { get; set; }
        public DateTime ExpiresDate { get; set; }
        /// <summary>
        /// Subscription.FromAppleRenewing counts any non-null value here as canceled, and a null
        /// IsTrialPeriod as not a trial.
        /// </summary>
        public DateTime? CancellationDate { get; set; }
        public string WebOrderLineItemID { get; set; }
        public bool? IsTrialPeriod { get; set; }
        public int Tier { get; set; }
        public bool IsInBillingRetryPeriod { get; set; }
    }
}
