namespace ALRITRA.Core.Mobile.Models.Logging
{
    /// <summary>
    /// One entitlement for logging; dates and the store's enum values are kept as text.
    /// </summary>
    public class UsefulEntitlementInfo
    {
        public string BillingIssueDetectedAt { get; set; }
        public string ExpirationDate { get; set; }
        public string Identifier { get; set; }
        public bool IsActive { get; set; }
        public bool IsSandbox { get; set; }
        public string LatestPurchaseDate { get; set; }
        public string OriginalPurchaseDate { get; set; }
        public string OwnershipType { get; set; }
        public string PeriodType { get; set; }
        public string ProductIdentifier { get; set; }
        public string Store { get; set; }
        public string UnsubscribeDetectedAt { get; set; }
        public bool WillRenew { get; set; }
    }
}
