/*
 * Carries the new amount, fee, fee type, source funding source, description and schedule time for
 * one scheduled payment.
 */
using System;
using System.ComponentModel.DataAnnotations;

using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateMoneyTransferScheduledPayment
    {
        [Required]
        public int Id { get; set; }

        /// <summary>
        /// Required on a decimal member does not reject 0, since a decimal is never null.
        /// </summary>
        [Required]
        public decimal Amount { get; set; }

        [Required]
        public decimal Fee { get; set; }

        [Required]
        public MoneyTransferFeeType FeeType { get; set; }

        [Required]
        public int SourceFundingSourceId { get; set; }

        [Required]
        public string Description { get; set; }

        [Required]
        public DateTimeOffset ScheduledWhen { get; set; }

        /// <summary>
        /// Get-only, fixed to the UTC time at which the object was created.
        /// </summary>
        public DateTimeOffset? LastUpdatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
