/*
 * Groups fee settings into three tiers, where each tier has a flat fee, a separate flat fee for a
 * first transfer, and a percentage.
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferFees
    {
        public MoneyTransferFee Tier0 { get; set; }
        public MoneyTransferFee Tier1 { get; set; }
        public MoneyTransferFee Tier2 { get; set; }
    }

    public class MoneyTransferFee
    {
        public decimal FlatFee { get; set; }
        public decimal FirstTransferFlatFee { get; set; }
        public decimal FeePercentage { get; set; }
    }
}
