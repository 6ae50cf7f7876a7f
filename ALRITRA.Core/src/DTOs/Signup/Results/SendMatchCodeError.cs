/*
 * Match code send errors, 0 to 10 in order; SendExceededForEmail (3) and EmailRateLimitError (7)
 * are separate values, not aliases.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum SendMatchCodeError
    {
        ServerError,
        InvalidCode,
        SendExceededForPhone,
        SendExceededForEmail,
        SendLimitExceededForMailType,
        SendLimitExceededForPhoneType,
        GenericError,
        EmailRateLimitError,
        EmailRepeatError,
        PhoneRateLimitError,
        PhoneRepeatError
    }
}
