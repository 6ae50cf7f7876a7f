/*
 * Input for an out-of-bound transfer between two external funding source ids, defaulting to
 * Standard clearing and a fresh correlation id.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferOutOfBoundRequest
    {
        [Required]
        public decimal Amount { get; set; }

        [Required]
        public decimal Fee { get; set; }

        public MoneyTransferFeeType FeeType { get; set; }

        [Required]
        public MoneyTransferOutOfBoundType Type { get; set; }

        [Required]
        public string SourceExternalFundingSourceId { get; set; } = default!;

        [Required]
        public string DestinationExternalFundingSourceId { get; set; } = default!;

        /// <summary>
        /// A new GUID in its 36-character form plus "_oob", so 40 characters, unless the caller
        /// replaces it.
        /// </summary>
        public string CorrelationId { get; set; } = $"{Guid.NewGuid()}_oob";

        public MoneyTransferClearingType? ClearingType { get; set; } = MoneyTransferClearingType.Standard;

        /// <summary>
        /// Get-only; fixed to UTC now at construction.
        /// </summary>
        public DateTimeOffset CreatedWhen { get; } = DateTimeOffset.UtcNow;

        public int OriginalTransferId { get; set; }

        public int CaseID { get; set; }

        public string? Description { get; set; } = default!;
    }
}
