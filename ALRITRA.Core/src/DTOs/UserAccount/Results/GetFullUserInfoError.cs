/*
 * Full user info fetch errors; ServerError (0) is the only one.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum GetFullUserInfoError
    {
        ServerError
    }
}
