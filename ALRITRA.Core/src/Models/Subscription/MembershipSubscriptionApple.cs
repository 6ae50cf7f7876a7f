/*
 * Holds a user's Apple subscription purchase: its transaction and product IDs, creation time,
 * paid-through date and an optional last-update time.
 */
using ALRITRA.Core.ThirdParty.Braintree;
using System;

namespace ALRITRA.Core.Models.Subscription
{
    public class MembershipSubscriptionApple
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string TransactionID { get; set; }
        public string ProductID { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime PaidThroughDate { get; set; }
        public DateTime? UpdatedAt { get; set; }        
    }
}
