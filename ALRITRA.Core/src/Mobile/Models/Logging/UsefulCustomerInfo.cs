using System.Collections.Generic;

namespace ALRITRA.Core.Mobile.Models.Logging
{
    /// <summary>
    /// The parts of a store customer's info (RevenueCat) worth logging with a receipt restore, as
    /// plain strings and collections so it serializes to JSON. Dates are kept as the text the app
    /// wrote them in; a missing date stays null.
    /// </summary>
    public class UsefulCustomerInfo
    {
        public ICollection<string> ActiveSubscriptions { get; set; }
        public Dictionary<string, string> AllExpirationDatesByProduct { get; set; }
        public Dictionary<string, string> AllPurchaseDatesByProduct { get; set; }
        public ICollection<string> AllPurchasedSkus { get; set; }
        public UsefulEntitlementInfos Entitlements { get; set; }
        public string FirstSeen { get; set; }
        public string LatestExpirationDate { get; set; }
        public string ManagementUrl { get; set; }
        public List<UsefulTransaction> NonSubscriptionTransactions { get; set; }
        public string OriginalAppUserId { get; set; }
        public string OriginalPurchaseDate { get; set; }
        public string RequestDate { get; set; }
    }
}
