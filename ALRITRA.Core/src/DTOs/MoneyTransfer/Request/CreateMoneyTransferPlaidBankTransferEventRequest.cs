/*
 * Captures one bank transfer event for storage: its parsed fields, the raw JsonBody they came
 * from, and a Status that starts as NotProcessed.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferPlaidBankTransferEventRequest
    {
        [Required]
        public string AccountId { get; set; } = default!;

        [Required]
        public MoneyTransferPlaidBankTransferType TransferType { get; set; }

        [Required]
        public MoneyTransferPlaidBankTransferEventType EventType { get; set; }

        [Required]
        public int EventId { get; set; }

        [Required]
        public decimal Amount { get; set; }

        [Required]
        public string TransferId { get; set; } = default!;

        [Required]
        public MoneyTransferWebHookEventStatus Status { get; set; } = MoneyTransferWebHookEventStatus.NotProcessed;

        /// <summary>
        /// Unlike the other enums here this one is nullable, so Required makes a null direction
        /// fail validation.
        /// </summary>
        [Required]
        public MoneyTransferPlaidBankTransferDirection? Direction { get; set; }

        /// <summary>
        /// Required also rejects an empty string by default, so a failure reason must be supplied
        /// for validation to pass.
        /// </summary>
        [Required]
        public string FailureReason { get; set; } = default!;

        [Required]
        public string JsonBody { get; set; } = default!;

        public DateTimeOffset? LastUpdatedWhen { get; set; }

        [Required]
        public DateTimeOffset ExternalCreatedWhen { get; set; }

        /// <summary>
        /// Settable, unlike the get-only CreatedWhen on several other requests, so a caller can
        /// override the UTC now default.
        /// </summary>
        [Required]
        public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
    }
}
