/*
 * Message reply creation errors; ServerError (0) is the sole member.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum GetCreateMessageReplyResultError
    {
        ServerError
    }
}
