/*
 * Carries a money transfer's new status, external id, failure code and external creation time for
 * an update.
 */
using System;
using System.ComponentModel.DataAnnotations;

using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateMoneyTransferRequest
    {
        [Required]
        public int Id { get; set; }

        [Required]
        public string ExternalId { get; set; }

        [Required]
        public MoneyTransferStatus Status { get; set; }

        public string FailureCode { get; set; }

        [Required]
        public DateTimeOffset ExternalCreatedWhen { get; set; }

        /// <summary>
        /// Has a setter, unlike the other update requests here, so the construction-time default
        /// can be replaced, even with null.
        /// </summary>
        public DateTimeOffset? LastUpdatedWhen { get; set; } = DateTimeOffset.UtcNow;
    }
}
