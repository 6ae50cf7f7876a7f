/*
 * MFA SMS enabled check errors; only ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum IsMfaSmsEnabledError
    {
        ServerError
    }
}
