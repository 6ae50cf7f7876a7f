/*
 * Holds one recorded bank-transfer event: account and transfer ids, transfer and event types,
 * amount, optional direction and failure reason, a processing status, and timestamps for external
 * creation, local creation and last update.
 */
using System;
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetMoneyTransferPlaidBankTransferEventResponse {
		public int Id { get; set; }		
		public string AccountId { get; set; }
		public MoneyTransferPlaidBankTransferType TransferType { get; set; }
		public MoneyTransferPlaidBankTransferEventType EventType { get; set; }
		public int EventId { get; set; }
		public decimal Amount { get; set; }
		public string TransferId { get; set; }
		public MoneyTransferPlaidBankTransferDirection? Direction { get; set; }
		public string FailureReason { get; set; }
		public MoneyTransferWebHookEventStatus Status { get; set; }
		public DateTimeOffset? LastUpdatedWhen { get; set; }
		public DateTimeOffset ExternalCreatedWhen { get; set; }
		public DateTimeOffset CreatedWhen { get; set; }		
	}
}
