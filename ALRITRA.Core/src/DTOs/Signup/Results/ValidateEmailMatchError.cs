/*
 * Email match validation errors, numbered 0 through 6 in declaration order, ServerError first.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum ValidateEmailMatchError
    {
        ServerError,
        AttemptsLocked,
        MatchNotFound,
        ParentNotFound,
        NotMatched,
        MatchedPreexistingAccount,
        RateLimited
    }
}
