/*
 * Describes one of several subscriptions: its type code, the time it is valid until, and its
 * subscription, plan or product identifiers.
 */
using System;

namespace ALRITRA.Core.Models.Subscription
{
    public class MultipleSubscriptions
    {
        public int ItemID { get; set; }        
        public DateTime ValidUntilDateTime { get; set; }
        public int Type { get; set; }
        public string SubscriptionID { get; set; }
        public string PlanID { get; set; }
        public string ProductID { get; set; }
    }
}
