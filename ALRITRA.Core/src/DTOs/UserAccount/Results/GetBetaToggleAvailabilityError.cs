/*
 * Beta toggle availability errors; the lone code ServerError is 0.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum GetBetaToggleAvailabilityError
    {
        ServerError
    }
}
