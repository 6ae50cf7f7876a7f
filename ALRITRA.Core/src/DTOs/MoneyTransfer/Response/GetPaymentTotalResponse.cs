/*
 * Fee breakdown for a payment: the total, the fee amount and type, and the percentage, flat and
 * one-time parts, all as decimals.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    using ALRITRA.Core.Models.MoneyTransfer;

    public class GetPaymentTotalResponse
    {
        public decimal FeeAmount { get; set; }

        public decimal TotalAmount { get; set; }

        public MoneyTransferFeeType FeeType { get; set; }

        public decimal FeePercentageAmount { get; set; }

        public decimal FlatFee { get; set; }

        public decimal OneTimeFee { get; set; }
    }
}
