/*
 * Holds a plan ID, raw card number, expiry and CVV, and app version for creating a subscription.
 */
using System;

namespace ALRITRA.Core.DTOs.Subscription.Requests
{
    public class CreateSubscriptionParam
    {
        public string PlanID { get; set; }

        /// <summary>
        /// Marked Obsolete; each use of it produces a compiler warning.
        /// </summary>
        [Obsolete]
        public string SubscriptionID { get; set; }

        /// <summary>
        /// Card details arrive here as plain strings with no validation attributes.
        /// </summary>
        public string CardNumber { get; set; }
        public string ExpDate { get; set; }
        public string CvvCode { get; set; }

        public string AppVersion { get; set; }
    }
}
