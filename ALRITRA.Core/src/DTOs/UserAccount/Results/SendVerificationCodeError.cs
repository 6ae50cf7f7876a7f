/*
 * Verification code send errors, 0 to 13 in order; similar names such as TooManyAttempts (3) and
 * MaximumAttemptsReached (13) are distinct values.
 */
namespace ALRITRA.Core.DTOs.UserAccount.Results
{
    public enum SendVerificationCodeError
    {
        ServerError,
        InvalidPhoneNumber,
        UnknownError,
        TooManyAttempts,
        NotValidPhoneNumber,
        MaximumNumberAttemptsReached,
        RepositoryFailure,
        AttemptLimitReached,
        InvalidNumber,
        RateLimited,
        Unknown,
        Other,
        InvalidFormat,
        MaximumAttemptsReached
    }
}
