/*
 * Reasons for a search document update; values run implicitly from Retry = 0, so inserting a
 * member shifts every later one.
 */
namespace ALRITRA.Core.Models.Search
{
    public enum DocumentUpdateType
    {
        Retry,
        ConversationView,
        ConversationNewCall,
        ConversationNewMessage
    }
}
