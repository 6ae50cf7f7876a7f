/*
 * Carries a replacement token string with RemoveMobilePhoneInfoError codes.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class RemoveMobilePhoneInfoResult : BaseApiRequestResult<RemoveMobilePhoneInfoError>
    {
        public string NewToken { get; set; }
    }
}
