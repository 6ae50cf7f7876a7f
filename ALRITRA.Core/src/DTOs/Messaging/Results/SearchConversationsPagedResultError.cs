/*
 * Conversation search errors; ServerError (0) is the only code.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum SearchConversationsPagedResultError
    {
        ServerError
    }
}
