/*
 * MFA SMS code send errors; only ServerError, equal to 0.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum SendMfaSmsCodeError
    {
        ServerError
    }
}
