/*
 * Carries a replacement token string with DisableMfaSmsError codes.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class DisableMfaSmsResult : BaseApiRequestResult<DisableMfaSmsError>
    {
        public string NewToken { get; set; }
    }
}
