/*
 * Returns an AccountInfo as Value with GetAccountInfoResultErrorError codes and adds nothing.
 */
using ALRITRA.Core.Models.UserAccount;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class GetAccountInfoResult : ApiRequestResult<AccountInfo, GetAccountInfoResultErrorError>
    {
    }
}
