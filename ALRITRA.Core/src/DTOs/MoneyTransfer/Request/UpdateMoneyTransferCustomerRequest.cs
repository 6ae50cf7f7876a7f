/*
 * Updates a customer's external id and status by internal Id.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class UpdateMoneyTransferCustomerRequest
    {
        [Required]
        public int Id { get; set; }

        [Required]
        public string ExternalId { get; set; } = default!;

        [Required]
        public MoneyTransferCustomerStatus Status { get; set; }

        /// <summary>
        /// Get-only, so the update time is always this object's construction time in UTC.
        /// </summary>
        public DateTimeOffset LastUpdatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
