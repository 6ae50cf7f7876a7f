/*
 * Plain success and SendMfaSmsCodeError outcome, with no fields beyond the base.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class SendMfaSmsCodeResult : BaseApiRequestResult<SendMfaSmsCodeError>
    {
    }
}
