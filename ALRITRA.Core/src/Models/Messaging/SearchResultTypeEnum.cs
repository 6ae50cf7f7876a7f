/*
 * Kinds of search hit: a whole conversation or a single message.
 */
namespace ALRITRA.Core.Models.Messaging
{
    public enum SearchResultTypeEnum
    {
        Conversation,
        Message,

        /// <summary>
        /// Alias holding Message's value, 1, not a separate kind.
        /// </summary>
        MESSAGE = Message
    }
}
