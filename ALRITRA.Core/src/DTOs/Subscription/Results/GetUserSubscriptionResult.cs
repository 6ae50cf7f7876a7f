/*
 * Returns a user's subscription state through ApiRequestResult. The response holds free-trial
 * eligibility, any duplicate-subscription error, the highest tier and the active subscriptions.
 */
using System.Collections.Generic;
using ALRITRA.Core.Models.Subscription;

namespace ALRITRA.Core.DTOs.Subscription.Results
{
    public class GetUserSubscriptionResult : ApiRequestResult<GetUserSubscriptionResponse, GetUserSubscriptionError>
    {
    }
    
    public class GetUserSubscriptionResponse
    {
        public bool IsFreeTrialEligible { get; set; }
        public DuplicateSubscriptionError DuplicateSubscriptionError { get; set; }
        public int HighestTier { get; set; }
        /// <summary>
        /// Derived from HighestTier: 0 gives false and 2 gives true, and any negative value also
        /// gives false.
        /// </summary>
        public bool HasSubscription => this.HighestTier > 0;
        public List<ALRITRA.Core.Models.Subscription.Subscription> ActiveSubscriptions{ get; set; }
    }
}
