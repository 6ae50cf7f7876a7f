/*
 * Input for requesting money from a customer; Status starts as Requested, and Description must be
 * non-empty and at most 400 characters.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferRequestRequest
    {
        [Required]
        public decimal Amount { get; set; }

        public int SourceCustomerId { get; set; }

        [Required]
        public int DestinationCustomerId { get; set; }

        [Required]
        public int DestinationFundingSourceId { get; set; }

        public MoneyTransferRequestStatus Status { get; set; } = MoneyTransferRequestStatus.Requested;

        public int CaseID { get; set; }

        /// <summary>
        /// StringLength(400) counts characters, so a 401-character description fails while 400
        /// passes.
        /// </summary>
        [Required]
        [StringLength(400)]
        public string Description { get; set; } = default!;

        public DateTimeOffset CreatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
