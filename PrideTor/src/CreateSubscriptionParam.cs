/*
 * Subscription creation input: plan and subscription IDs, the card number, the expiry date as one
 * string, and the CVV code.
 */
using System.Data.SqlClient;
using PrideTor.SelmeVan;
using PrideTor.HelperClasses;
using Dapper;

namespace PrideTor
{
    public class CreateSubscriptionParam
    {
        public string PlanID { get; set; }
        public string SubscriptionID { get; set; }
        public string CardNumber { get; set; }
        public string ExpDate { get; set; }
        public string CvvCode { get; set; }
    }
}
