/*
 * Sets a new status on one scheduled payment, identified by Id.
 */
using System;
using System.ComponentModel.DataAnnotations;

using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    public class UpdateMoneyTransferScheduledPaymentStatus
    {
        [Required]
        public int Id { get; set; }

        [Required]
        public MoneyTransferScheduledPaymentStatus Status { get; set; }

        /// <summary>
        /// Has no setter, so it stays at the UTC time of construction.
        /// </summary>
        public DateTimeOffset? LastUpdatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
