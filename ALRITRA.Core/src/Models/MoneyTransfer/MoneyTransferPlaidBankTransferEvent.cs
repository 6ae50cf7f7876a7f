/*
 * Stores one bank transfer event as received. The raw JSON body sits beside the parsed account,
 * transfer id, direction, amount and failure reason, together with a processing status and both
 * local and external times.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferPlaidBankTransferEvent
    {
        public const string TableName = "TPMoneyTransferPlaidBankTransferEvent";

        public int Id { get; set; }
        [Required] public string AccountId { get; set; }
        [Required] public MoneyTransferPlaidBankTransferType TransferType { get; set; }
        [Required] public MoneyTransferPlaidBankTransferEventType EventType { get; set; }
        [Required] public int EventId { get; set; }
        /// <summary>
        /// The type is nullable but marked Required, so DataAnnotations validation fails when
        /// Direction is null.
        /// </summary>
        [Required] public MoneyTransferPlaidBankTransferDirection? Direction { get; set; }
        [Required] public decimal Amount { get; set; }
        [Required] public string TransferId { get; set; }
        /// <summary>
        /// Required rejects a null, empty or whitespace-only failure reason during validation,
        /// because empty strings are not allowed by default.
        /// </summary>
        [Required] public string FailureReason { get; set; }
        [Required] public string JsonBody { get; set; }
        /// <summary>
        /// A new event starts as NotProcessed.
        /// </summary>
        [Required] public MoneyTransferWebHookEventStatus Status { get; set; } = MoneyTransferWebHookEventStatus.NotProcessed;
        /// <summary>
        /// Local receipt time in UTC, kept apart from the event's external creation time.
        /// </summary>
        [Required] public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
        public DateTimeOffset? LastUpdatedWhen { get; set; }
        [Required] public DateTimeOffset ExternalCreatedWhen { get; set; }
    }
}
