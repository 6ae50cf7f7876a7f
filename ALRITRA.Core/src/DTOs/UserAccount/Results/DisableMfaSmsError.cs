/*
 * MFA SMS disabling errors; only ServerError, with value 0.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum DisableMfaSmsError
    {
        ServerError
    }
}
