/*
 * Holds a subject and message text for a new conversation draft.
 */
namespace JaltaRix.Models.Messaging
{
    public class NewConversationDraft
    {
        public string Subject { get; set; }
        public string Message { get; set; }
    }
}
