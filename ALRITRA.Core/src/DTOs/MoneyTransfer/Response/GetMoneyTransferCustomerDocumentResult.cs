/*
 * Declares the customer-document result and its payload for one stored document, with ids, file
 * name, type, status and failure details. FailureReason holds at most one nullable enum value,
 * AllFailureReasons is a separate free-form string, and LastUpdatedWhen stays null until set.
 */
using System;
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetMoneyTransferCustomerDocumentResult : ApiRequestResult<GetMoneyTransferCustomerDocumentResponse, GetMoneyTransferCustomerDocumentError> {
	}

	public class GetMoneyTransferCustomerDocumentResponse {
		public int Id { get; set; }
		public int? MoneyTransferCustomerId { get; set; }
		public string ExternalId { get; set; }
		public string FileName { get; set; }
		public MoneyTransferDocumentType Type { get; set; }
		public MoneyTransferDocumentStatus Status { get; set; }
		public MoneyTransferDocumentFailureStatus? FailureReason { get; set; }
		public string AllFailureReasons { get; set; }
		public DateTimeOffset? LastUpdatedWhen { get; set; }
		public DateTimeOffset CreatedWhen { get; set; }
	}
}
