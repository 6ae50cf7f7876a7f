/*
 * Input for one transfer from a source funding source, named by both internal and external id, to
 * a destination; fee type, clearing type and correlation id have defaults.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferRequest
    {
        /// <summary>
        /// Key is a nullable Guid, so Required does fail when it is left null.
        /// </summary>
        [Required]
        public Guid? Key { get; set; }

        [Required]
        public decimal Amount { get; set; }

        [Required]
        public decimal Fee { get; set; }

        public MoneyTransferFeeType FeeType { get; set; }

        [Required]
        public int SourceFundingSourceId { get; set; }

        [Required]
        public string ExternalSourceFundingSourceId { get; set; } = default!;

        /// <summary>
        /// Destination ids are not Required; the int stays 0 and the external id null when unset.
        /// </summary>
        public int DestinationFundingSourceId { get; set; }

        public string? ExternalDestinationFundingSourceId { get; set; }

        public int DestinationCustomerId { get; set; }

        public int CaseID { get; set; }

        [Required]
        public string ExternalSourceCustomerId { get; set; } = default!;

        public int? MoneyTransferRequestId { get; set; }

        public int? MoneyTransferScheduledPaymentId { get; set; }

        /// <summary>
        /// A fresh GUID string in its 36-character form for each instance, unless overwritten.
        /// </summary>
        public string CorrelationId { get; set; } = Guid.NewGuid().ToString();
       
        public MoneyTransferClearingType? ClearingType { get; set; } = MoneyTransferClearingType.Standard;

        public string? Description { get; set; }

        public DateTimeOffset CreatedWhen { get; } = DateTimeOffset.UtcNow;

    }
}
