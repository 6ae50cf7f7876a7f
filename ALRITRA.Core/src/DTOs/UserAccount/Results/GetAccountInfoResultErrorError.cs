/*
 * GetAccountInfoResultError codes; ServerError, value 0, is the only member.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum GetAccountInfoResultErrorError
    {
        ServerError
    }
}
