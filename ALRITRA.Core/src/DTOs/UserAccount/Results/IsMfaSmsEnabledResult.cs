/*
 * Returns a bool Value with IsMfaSmsEnabledError codes and adds no members.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class IsMfaSmsEnabledResult : ApiRequestResult<bool, IsMfaSmsEnabledError>
    {
    }
}
