/*
 * Reports a user's account status: premium flag, subscription type and status codes, billing dates
 * as strings, three older per-store subscription objects, and the list of active subscriptions.
 */
using System;
using System.Collections.Generic;
using ALRITRA.Core.Models.Subscription;
namespace ALRITRA.Core.DTOs.Subscription.Requests
{
    public class AccountStatusResult
    {
        public bool IsPremium { get; set; }
        public int SubscriptionType { get; set; }
        /// <summary>
        /// Dates are plain strings, so no format is enforced here.
        /// </summary>
        public string NextBillingDate { get; set; }
        public string PaidThroughDate { get; set; }
        public string SubscriptionValidUntil { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// Marked Obsolete, so each use of this property produces a compiler warning;
        /// ActiveSubscriptions carries subscriptions in list form.
        /// </summary>
        [Obsolete]
        public MembershipSubscription Subscription { get; set; }

        [Obsolete]
        public MembershipSubscriptionApple SubscriptionApple { get; set; }

        [Obsolete]
        public MembershipSubscriptionAppleRenewing SubscriptionAppleRenewing { get; set; }

        public List<ALRITRA.Core.Models.Subscription.Subscription> ActiveSubscriptions { get; set; }
    }
}
