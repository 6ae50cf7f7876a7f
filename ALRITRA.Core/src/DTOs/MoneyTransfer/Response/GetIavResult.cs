/*
 * Declares the IAV result, whose payload bundles an IavTokenResponse with a funding source id and
 * an environment string.
 */
using ALRITRA.Core.ThirdParty.Dwolla;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetIavResult : ApiRequestResult<GetIavTokenResponse, GetIavTokenError> {
	}

	public class GetIavTokenResponse {
		public IavTokenResponse TokenResponse { get; set; }
		public int FundingSourceId { get; set; }
		public string Env { get; set; }
	}
}
