/*
 * Holds one Braintree membership subscription row for a user, with its billing dates, status and
 * tier, and keeps Tier in step with the plan.
 */
using System;
using ALRITRA.Core.ThirdParty.Braintree;

namespace ALRITRA.Core.Models.Subscription
{
    public class MembershipSubscription
    {
        /// <summary>
        /// Backing field for PlanID, so that the setter can derive Tier each time the plan is
        /// assigned.
        /// </summary>
        private string _planID;

        public int ItemID { get; set; }
        public int UserID { get; set; }
        public DateTime? CreatedAt { get; set; }
        public int? DaysPastDue { get; set; }
        public string SubscriptionID { get; set; }
        public DateTime? PaidThroughDate { get; set; }        
        public int Tier { get; set; }
        /// <summary>
        /// Subscription.FromBraintree treats status 2 as canceled.
        /// </summary>
        public int Status { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? TrialEndDate { get; set; }        
        public DateTime? NextBillingDate { get; set; }
        public bool Disabled { get; set; }

        public string PlanID // web, iOS, Android
        {
            get
            {
                return _planID;
            }
            set
            {
                _planID = value;
                // Assigning PlanID overwrites Tier with the tier that BraintreePlanID derives from
                // it; if Tier is also assigned during loading, whichever assignment runs last
                // wins.
                Tier = BraintreePlanID.GetTierFromPlanID(_planID);
            }
        }
    }
}
