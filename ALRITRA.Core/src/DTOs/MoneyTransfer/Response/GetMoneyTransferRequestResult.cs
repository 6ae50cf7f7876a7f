/*
 * Declares the transfer-request list result and the request payload, which links a source customer
 * to a destination customer and funding source with an amount, status, notes and case id.
 * LastUpdatedWhen and ViewedWhen are nullable, so null means never set, while CreatedWhen is
 * always present.
 */
using System.Collections.Generic;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetTransferRequestsResult : ApiRequestResult<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError> {
	}

	public class GetMoneyTransferRequestResponse {
		public int Id { get; set; }
		public decimal Amount { get; set; }
		public int SourceCustomerId { get; set; }
		public int DestinationCustomerId { get; set; }
		public int DestinationFundingSourceId { get; set; }
		public MoneyTransferRequestStatus Status { get; set; }
		public string Description { get; set; }
		public string Notes { get; set; }
		public int CaseID { get; set; }
		public System.DateTimeOffset? LastUpdatedWhen { get; set; }
		public System.DateTimeOffset? ViewedWhen { get; set; }
        public System.DateTimeOffset CreatedWhen { get; set; }
	}
}
