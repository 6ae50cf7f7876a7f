/*
 * Returns an AuthTokenWrapper as Value with ConfirmMfaSmsCodeError codes and adds no members.
 */
using ALRITRA.Core.DTOs.Login.Results;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class ConfirmMfaSmsCodeResult : ApiRequestResult<AuthTokenWrapper, ConfirmMfaSmsCodeError>
    {
    }
}
