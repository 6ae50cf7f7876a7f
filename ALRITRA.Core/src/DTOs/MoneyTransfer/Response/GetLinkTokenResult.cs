/*
 * Declares the link-token result, whose payload carries a single LinkToken string.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetLinkTokenResult : ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError> {
	}

	public class GetLinkTokenResponse {
		public string LinkToken { get; set; }
	}
}
