/*
 * Declares the coparent account-state result, typed with GetCoparentStateError, and its payload of
 * flags about the customer, funding sources, balance and verification; Status is nullable and
 * stays null when no status is set.
 */
using Newtonsoft.Json;
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.ThirdParty.Dwolla;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetCoparentAccountStateResult : ApiRequestResult<GetCoparentAccountStateResponse, GetCoparentStateError> {
	}

	public class GetCoparentAccountStateResponse {
		public bool HasVerifiedCustomer { get; set; }
		public MoneyTransferCustomerStatus? Status { get; set; }
		public bool HasValidFundingSource { get; set; }
		public bool HasVerifiedFundingSource { get; set; }
		public bool HasNegativeBalance { get; set; }
		public bool Verified { get; set; }
	}
}
