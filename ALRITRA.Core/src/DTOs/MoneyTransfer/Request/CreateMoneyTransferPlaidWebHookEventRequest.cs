/*
 * Stores an incoming webhook event by its type, code, environment, origin and raw JsonBody, with
 * Status starting at NotProcessed and LastUpdatedWhen null until set.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferPlaidWebHookEventRequest
    {
        [Required]
        public string Type { get; set; } = default!;

        [Required]
        public string Code { get; set; } = default!;

        [Required]
        public string Environment { get; set; } = default!;

        [Required]
        public string Origin { get; set; } = default!;

        [Required]
        public string JsonBody { get; set; } = default!;

        [Required]
        public MoneyTransferWebHookEventStatus Status { get; set; } = MoneyTransferWebHookEventStatus.NotProcessed;

        public DateTimeOffset? LastUpdatedWhen { get; set; }

        /// <summary>
        /// Settable with a UTC now default, so a caller may supply a different creation time.
        /// </summary>
        [Required]
        public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
    }
}
