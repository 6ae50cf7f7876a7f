/*
 * Declares the funding-source dependency result and its payload, which holds three lists of
 * pending transfer requests, scheduled payments and transfers, each reusing a response shape
 * declared alongside.
 */
using System.Collections.Generic;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetFundingSourceDependenciesResult : ApiRequestResult<GetFundingSourceDependenciesResponse, GetFundingSourceDependenciesError> {
	}

	public class GetFundingSourceDependenciesResponse {
		public List<GetMoneyTransferRequestResponse> PendingTransferRequests { get; set; }
		public List<GetMoneyTransferScheduledPaymentResponse> PendingScheduledPayments { get; set; }
		public List<GetMoneyTransferResponse> PendingTransfers { get; set; }
	}
}
