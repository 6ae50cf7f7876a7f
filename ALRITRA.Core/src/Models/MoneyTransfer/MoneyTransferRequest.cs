/*
 * Represents a request for an amount to move from a source customer to a destination customer's
 * funding source. It carries a description, optional notes and a case id, and its status begins at
 * Requested.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferRequest
    {
        public const string TableName = "TPMoneyTransferRequest";

        public int Id { get; set; }
        [Required] public decimal Amount { get; set; }
        [Required] public int SourceCustomerId { get; set; }
        [Required] public int DestinationCustomerId { get; set; }
        [Required] public int DestinationFundingSourceId { get; set; }
        public int CaseID { get; set; }
        /// <summary>
        /// The description is required and may be at most 400 characters; Notes below has the same
        /// limit but may be omitted.
        /// </summary>
        [Required, StringLength(400)] public string Description { get; set; }
        [Required] public MoneyTransferRequestStatus Status { get; set; } = MoneyTransferRequestStatus.Requested;
        [StringLength(400)] public string Notes { get; set; }
        [Required] public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
        /// <summary>
        /// Stays null until a value is assigned, so null separates unseen requests from seen ones.
        /// </summary>
        public DateTimeOffset? ViewedWhen { get; set; }
        public DateTimeOffset? LastUpdatedWhen { get; set; }
    }
}
