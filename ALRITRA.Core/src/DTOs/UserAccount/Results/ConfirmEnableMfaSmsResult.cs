/*
 * Carries a new token and an MFA cookie string with ConfirmEnableMfaSmsError codes.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class ConfirmEnableMfaSmsResult : BaseApiRequestResult<ConfirmEnableMfaSmsError>
    {
        public string NewToken { get; set; }
        public string MfaCookie { get; set; }
    }
}
