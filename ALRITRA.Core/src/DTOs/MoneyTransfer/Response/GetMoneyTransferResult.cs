/*
 * Declares two transfer-list results that differ only in error type, and the shared transfer
 * payload, which derives a total, checks completeness and compares itself with an external
 * TransferResponse.
 */
using System.Collections.Generic;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.ThirdParty.Dwolla;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetMoneyTransfersResult : ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersError> {
	}

	public class GetMoneyTransfersToWalletResult : ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersToWalletError> {
	}

	public class GetMoneyTransferResponse {
		public int Id { get; set; }
		public string ExternalId { get; set; }
		public string CorrelationId { get; set; }
		public MoneyTransferStatus? Status { get; set; }
		public decimal Amount { get; set; }
		public decimal Fee { get; set; }
		public int SourceFundingSourceId { get; set; }
		public int DestinationFundingSourceId { get; set; }
		public int? MoneyTransferRequestId { get; set; }
		public int? MoneyTransferScheduledPaymentId { get; set; }
		public int CaseID { get; set; }
		public string Description { get; set; }
		public string FailureCode { get; set; }
		public string FailureDisplay { get; set; }
		public MoneyTransferClearingType ClearingType { get; set; }
		public System.DateTimeOffset CreatedWhen { get; set; }
		public System.DateTimeOffset? ExternalCreatedWhen { get; set; }
		public System.DateTimeOffset? LastUpdatedWhen { get; set; }

		/// <summary>
		/// Fee is added on top of Amount: 25.00 with a 1.50 fee gives 26.50.
		/// </summary>
		public decimal TotalAmount => this.Amount + this.Fee;

		/// <summary>
		/// True only when ExternalId is non-empty and Status is non-null.
		/// </summary>
		public bool IsComplete() {
			if (string.IsNullOrEmpty(this.ExternalId)) {
				return false;
			} else {
				return this.Status != null;
			}
		}

		/// <summary>
		/// Requires a matching status after ToEnum conversion and equal failure codes, where null
		/// and empty count as the same value; externalTransfer is dereferenced and must not be
		/// null.
		/// </summary>
		public bool IsEqual(TransferResponse externalTransfer, string failureCode) {
			return this.Status == externalTransfer.Status.ToEnum<MoneyTransferStatus>()
				&& ((string.IsNullOrEmpty(this.FailureCode) ? null : this.FailureCode) == (string.IsNullOrEmpty(failureCode) ? null : failureCode));
		}
	}
}
