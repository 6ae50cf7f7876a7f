/*
 * Declares the customer result and its payload, which combines local customer fields with the
 * latest document and balance and offers checks against an external customer record.
 */
using System;
using ALRITRA.Core.DTO.Dwolla.Response;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetCustomerResult : ApiRequestResult<GetMoneyTransferCustomerResponse, GetCustomerError> {
	}

	public class GetMoneyTransferCustomerResponse {
		public int Id { get; set; }
		public int UserId { get; set; }
		public string ExternalId { get; set; }
		public string CorrelationId { get; set; }
		public MoneyTransferCustomerStatus? Status { get; set; }
		public GetMoneyTransferCustomerDocumentResponse LatestDocument { get; set; }
		public GetBalanceResponse Balance { get; set; }
		public MoneyTransferCustomerVerificationStatus VerificationStatus { get; set; }
		public bool IsLegacyUser { get; set; }
		public bool CanMakePayments { get; set; }
		public DateTimeOffset? ExpressPayIntroLastViewed { get; set; }
		public DateTimeOffset CreatedWhen { get; set; }

		/// <summary>
		/// True only when ExternalId is non-empty and Status has a value; a null or empty
		/// ExternalId gives false whatever Status holds.
		/// </summary>
		public bool IsComplete() {
			if (string.IsNullOrEmpty(this.ExternalId)) {
				return false;
			} else {
				return this.Status.HasValue;
			}
		}

		public bool Verified => this.VerificationStatus == MoneyTransferCustomerVerificationStatus.Verified;

		/// <summary>
		/// Matches when ExternalId equals the external Id and Status equals the external status
		/// converted with ToEnum; externalCustomer is dereferenced, so it must not be null.
		/// </summary>
		public bool IsEqual(GetCustomerResponse externalCustomer) {
			return ExternalId == externalCustomer.Id && Status == externalCustomer.Status.ToEnum<MoneyTransferCustomerStatus>();
		}
	}
}
