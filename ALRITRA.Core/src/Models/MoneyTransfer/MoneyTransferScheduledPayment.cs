/*
 * Describes a payment set to run at ScheduledWhen from a source customer and funding source to a
 * destination customer. It carries the amount, fee, fee type and clearing type, an optional link
 * to a request, and whether the payment repeats.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferScheduledPayment
    {
        public const string TableName = "TPMoneyTransferScheduledPayment";

        public int Id { get; set; }
        [Required] public decimal Amount { get; set; }
        [Required] public decimal Fee { get; set; }
        [Required] public MoneyTransferFeeType FeeType { get; set; }
        [Required] public int SourceCustomerId { get; set; }
        public MoneyTransferClearingType ClearingType { get; set; }
        [Required] public int SourceFundingSourceId { get; set; }
        [Required] public int DestinationCustomerId { get; set; }
        /// <summary>
        /// Nullable because a scheduled payment need not come from a request.
        /// </summary>
        public int? MoneyTransferRequestId { get; set; }
        [Required] public bool Repeat { get; set; }
        /// <summary>
        /// Every new scheduled payment starts as Enabled.
        /// </summary>
        [Required] public MoneyTransferScheduledPaymentStatus Status { get; set; } = MoneyTransferScheduledPaymentStatus.Enabled;
        public int CaseID { get; set; }
        [Required] public DateTimeOffset ScheduledWhen { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Stays null until a value is assigned.
        /// </summary>
        public DateTimeOffset? LastProcessedWhen { get; set; }
        [Required] public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
        public DateTimeOffset? LastUpdatedWhen { get; set; }
    }
}
