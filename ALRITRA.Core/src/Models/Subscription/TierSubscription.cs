using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.Subscription
{
    /// <summary>
    /// Single object that contains the tier level of the user
    /// with data regarding the subscription's origin.
    /// </summary>
    public class TierSubscription
    {
        /// <summary>
        /// Tier is the value to read; the older per-store fields are kept only for compatibility.
        /// </summary>
        public int UserID { get; set; }
        public bool IsPremium { get; set; }

        [Obsolete]
        public int BraintreeTier { get; set; }
        [Obsolete]
        public string BraintreePlanID { get; set; }
        [Obsolete]
        public string BraintreeSubscriptionID { get; set; }
        [Obsolete]
        public int AppleTier { get; set; }
        [Obsolete]
        public string AppleProductID { get; set; }


        /// <summary>
        /// The current subscription tier of the user
        /// </summary>
        public int Tier { get; set; }

        /// <summary>
        /// If a user is trial eligible then present them with a trial option.
        /// </summary>
        public bool IsFreeTrialEligible { get; set; }

        /// <summary>
        /// List of all currently active subscriptions for this user
        /// </summary>
        public List<Subscription> ActiveSubscriptions { get; set; }
    }

}
