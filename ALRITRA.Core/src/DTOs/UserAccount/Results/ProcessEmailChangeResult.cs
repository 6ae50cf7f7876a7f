/*
 * Returns the PendingEmailChange as Value with ProcessEmailChangeError codes.
 */
using ALRITRA.Core.Models.UserAccount;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class ProcessEmailChangeResult : ApiRequestResult<PendingEmailChange, ProcessEmailChangeError>
    {

    }
}
