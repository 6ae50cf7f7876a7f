/*
 * Pending signup verification errors: ServerError 0 up to CodeInvalid 4.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum VerifyPendingSignupError
    {
        ServerError,
        TooManyAttempts,
        CodeExpired,
        CodeRedeemed,
        CodeInvalid
    }
}
