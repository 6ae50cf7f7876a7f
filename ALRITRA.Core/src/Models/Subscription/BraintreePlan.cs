/*
 * Describes a Braintree plan: its price, storage quota ID, included calling minutes, tier and the
 * platforms that offer it.
 */
namespace ALRITRA.Core.Models.Subscription
{
    public class BraintreePlan
    {
        public int ItemID { get; set; }
        public string PlanID { get; set; }
        public string PlanName { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// The {0:C2} format uses the current culture's currency symbol with two decimals, so 9.5
        /// shows as $9.50 under en-US.
        /// </summary>
        public string PriceFormatted { get { return string.Format("{0:C2}", Price); } }
        public int VaultStorageQuotaID { get; set; }
        public int CallingMinutesIncluded { get; set; }
        public bool IsWebsite { get; set; }
        public bool IsiOS { get; set; }
        public bool IsAndroid { get; set; }
        public int Tier { get; set; }    
    }
}
