/*
 * Maps a row of the out-of-bound money transfer table: an amount and fee moved between two
 * external funding sources, linked by id to an earlier transfer and to a case. Each row also holds
 * a status, a failure code, and both a local and an external timestamp.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SqlKata;

namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferOutOfBound
    {
        public const string TableName = "TPMoneyTransferOutOfBound";

        /// <summary>
        /// SqlKata's Ignore attribute keeps Id out of the insert and update queries it builds from
        /// this object.
        /// </summary>
        [Ignore] public int Id { get; set; }
        /// <summary>
        /// Dwolla or Plaid Transaction ID. Not unique because one transaction in Dwolla can be multiple withdraw or deposit from source Plaid account.
        /// </summary>
        public string ExternalId { get; set; }
        [Required] public string CorrelationId { get; set; }
        /// <summary>
        /// Nullable, so a row can be stored before any status is known.
        /// </summary>
        public MoneyTransferStatus? Status { get; set; }
        [Required] public decimal Amount { get; set; }
        public decimal Fee { get; set; }
        public MoneyTransferFeeType? FeeType { get; set; }
        [Required] public MoneyTransferOutOfBoundType Type { get; set; }
        [Required] public string SourceExternalFundingSourceId { get; set; }
        [Required] public string DestinationExternalFundingSourceId { get; set; }
        public int OriginalTransferId { get; set; }
        /// <summary>
        /// Validation rejects a missing description and one longer than 400 characters.
        /// </summary>
        [Required, StringLength(400)] public string Description { get; set; }
        public string FailureCode { get; set; }
        /// <summary>
        /// Set to the UTC time at which the object is constructed, separate from the external
        /// creation time below.
        /// </summary>
        [Required] public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
        public DateTimeOffset? LastUpdatedWhen { get; set; }
        public DateTimeOffset ExternalCreatedWhen { get; set; }
        public int CaseID { get; set; }
        public MoneyTransferClearingType ClearingType { get; set; }
    }
}
