/*
 * Input for a payment due at ScheduledWhen, with amount, fee, source customer and funding source,
 * a Repeat flag and Standard clearing by default.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferScheduledPaymentRequest
    {
        [Required]
        public decimal Amount { get; set; }

        [Required]
        public decimal Fee { get; set; }

        public MoneyTransferFeeType FeeType { get; set; }

        [Required]
        public int SourceCustomerId { get; set; }

        [Required]
        public int SourceFundingSourceId { get; set; }

        public int DestinationCustomerId { get; set; }

        public int? MoneyTransferRequestId { get; set; }

        /// <summary>
        /// Required cannot reject an unset DateTimeOffset, which holds its minimum value rather
        /// than null.
        /// </summary>
        [Required]
        public DateTimeOffset ScheduledWhen { get; set; }

        public int CaseID { get; set; }

        public string? Description { get; set; } = default!;

        public bool Repeat { get; set; }

        public MoneyTransferClearingType? ClearingType { get; set; } = MoneyTransferClearingType.Standard;

        /// <summary>
        /// Settable, so the UTC now default can be replaced.
        /// </summary>
        public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
    }
}
