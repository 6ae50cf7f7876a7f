/*
 * Stores a received webhook event by its external ids and topic, with Status starting at
 * NotProcessed and the external creation time optional.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferWebHookEventRequest
    {
        [Required]
        public string ExternalId { get; set; } = default!;

        [Required]
        public string ExternalResourceId { get; set; } = default!;

        /// <summary>
        /// Has no Required mark, unlike the other external ids here.
        /// </summary>
        public string ExternalCustomerId { get; set; } = default!;

        [Required]
        public string Topic { get; set; } = default!;


        [Required]
        public MoneyTransferWebHookEventStatus Status { get; set; } = MoneyTransferWebHookEventStatus.NotProcessed;

        public DateTimeOffset? ExternalCreatedWhen { get; set; }

        /// <summary>
        /// Get-only, stamped with UTC now at construction.
        /// </summary>
        [Required]
        public DateTimeOffset CreatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
