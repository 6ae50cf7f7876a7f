/*
 * Describes one out-of-bound transfer record with amounts, fee, type, external funding-source ids,
 * the original transfer id and clearing type. It can check its status and failure code against an
 * external TransferResponse.
 */
using System;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.ThirdParty.Dwolla;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetMoneyTransferOutOfBoundResponse {		
		public int Id { get; set; }
		public string ExternalId { get; set; }
		public string CorrelationId { get; set; }
		public MoneyTransferStatus? Status { get; set; }
		public decimal Amount { get; set; }
		public decimal Fee { get; set; }
		public MoneyTransferFeeType? FeeType { get; set; }
		public MoneyTransferOutOfBoundType Type { get; set; }
		public string SourceExternalFundingSourceId { get; set; }
		public string DestinationExternalFundingSourceId { get; set; }
		public int OriginalTransferId { get; set; }
		public int UserId { get; set; }
		public string Description { get; set; }
		public string FailureCode { get; set; }
		public DateTimeOffset? LastUpdatedWhen { get; set; }
		public DateTimeOffset ExternalCreatedWhen { get; set; }
		public DateTimeOffset CreatedWhen { get; set; }
		public int CaseID { get; set; }		
		public MoneyTransferClearingType ClearingType { get; set; }

		/// <summary>
		/// Matches when Status equals the external status converted with ToEnum and the failure
		/// codes agree, with null and empty treated alike: a stored "" and a passed null match,
		/// while "" and "abc" do not. externalTransfer must not be null.
		/// </summary>
		public bool IsEqual(TransferResponse externalTransfer, string failureCode)
		{
			return this.Status == externalTransfer.Status.ToEnum<MoneyTransferStatus>()
			       && ((string.IsNullOrEmpty(this.FailureCode) ? null : this.FailureCode) ==
			           (string.IsNullOrEmpty(failureCode) ? null : failureCode));
		}
	}
}
