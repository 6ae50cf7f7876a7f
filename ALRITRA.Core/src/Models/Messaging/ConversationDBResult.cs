/*
 * Supplies ConversationSearchResult's conversation constructor with whether a conversation is new
 * and the date, author and preview of its last message.
 */
using System;

namespace ALRITRA.Core.Models.Messaging
{
    public class ConversationDBResult
    {
        public int ConversationID { get; set; }
        public bool IsNew { get; set; }
        public DateTimeOffset LastMessageDate { get; set; }
        public int LastMessageCreatorID { get; set; }
        public string LastMessagePreview { get; set; }
    }
}
