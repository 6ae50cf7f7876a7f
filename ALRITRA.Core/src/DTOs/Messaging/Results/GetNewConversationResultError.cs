/*
 * New conversation errors: ServerError 0, ExceededMinutelyRateLimit 1, TooSoon 2, UnknownError 3.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum GetNewConversationResultError
    {
        ServerError,
        ExceededMinutelyRateLimit,
        TooSoon,
        UnknownError
    }
}
