/*
 * MFA SMS code confirmation errors; one member, ServerError, at 0.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum ConfirmMfaSmsCodeError
    {
        ServerError
    }
}
