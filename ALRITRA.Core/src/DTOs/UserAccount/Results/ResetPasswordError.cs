/*
 * Password reset errors; the single member ServerError has value 0.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum ResetPasswordError
    {
        ServerError
    }
}
