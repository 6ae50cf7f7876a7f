/*
 * Returns a bool Value, false by default, with GetBetaToggleAvailabilityError codes.
 */
using ALRITRA.Core.Models.UserAccount;

namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public class GetBetaToggleAvailabilityResult : ApiRequestResult<bool, GetBetaToggleAvailabilityError>
    {
        
    }
}
