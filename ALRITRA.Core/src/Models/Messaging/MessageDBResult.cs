/*
 * Row for the conversation a matched message belongs to, used by ConversationSearchResult's
 * message constructor; HasCall is not read there.
 */
using System;

namespace ALRITRA.Core.Models.Messaging
{
    public class MessageDBResult
    {
        public int ConversationID { get; set; }
        public int ConversationCreatorID { get; set; }
        public DateTimeOffset LastMessageDate { get; set; }
        public int LastMessageCreatorID { get; set; }
        public bool IsNew { get; set; }
        public bool HasCall { get; set; }
        public string Subject { get; set; }
    }
}
