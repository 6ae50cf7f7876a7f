/*
 * Builds one search hit, either a whole conversation or a single message, by merging a stored row
 * with a search document and highlighted text. The conversation constructor takes its preview from
 * the last message and leaves MessageID and MessageDate null. The message constructor parses the
 * message ID from the document ID and wraps the stored subject as an unhighlighted preview.
 */
using System;

namespace ALRITRA.Core.Models.Messaging
{
    public class ConversationSearchResult
    {
        public int? MessageID { get; set; }
        public int ConversationID { get; set; }
        public SearchResultTypeEnum Type { get; set; }
        public double? SearchScore { get; set; }
        public HighlightedTextPreview Subject { get; set; }
        public bool IsNew { get; set; }
        public DateTimeOffset? MessageDate { get; set; }
        public int MessageCreatorID { get; set; }
        public DateTimeOffset ConversationLastMessageDate { get; set; }
        public int ConversationLastMessageCreatorID { get; set; }
        public int ConversationCreatorID { get; set; }
        public HighlightedTextPreview Preview { get; set; }

        public ConversationSearchResult()
        {
        }

        /// <summary>
        /// IsNew is true only when the row is flagged new and its last message came from someone
        /// other than userId; e.g. userId 7 with last creator 7 gives false even when dbItem.IsNew
        /// is true.
        /// </summary>
        public ConversationSearchResult(int userId, ConversationDBResult dbItem, BaseDocument item, int conversationId, HighlightedTextPreview subject, double? searchScore)
        {
            SearchScore = searchScore;
            Type = SearchResultTypeEnum.Conversation;
            ConversationID = conversationId;
            ConversationCreatorID = item.CreatorID;
            MessageID = null;
            Subject = subject;
            IsNew = dbItem.LastMessageCreatorID != userId && dbItem.IsNew;
            // The whole last-message preview goes into Prefix, with nothing highlighted.
            Preview = new HighlightedTextPreview
            {
                Prefix = dbItem.LastMessagePreview,
                HighlightedText = null,
                Suffix = null
            };
            // With no single message matched, the last message's author fills MessageCreatorID.
            MessageCreatorID = dbItem.LastMessageCreatorID;
            ConversationLastMessageCreatorID = dbItem.LastMessageCreatorID;
            MessageDate = null;
            ConversationLastMessageDate = dbItem.LastMessageDate;
        }

        public ConversationSearchResult(MessageDBResult dbItem, BaseDocument item, int conversationId, HighlightedTextPreview preview, double? searchScore)
        {
            SearchScore = searchScore;
            Type = SearchResultTypeEnum.Message;
            // Drops the ID's first character and parses the rest, so "X42" yields 42; int.Parse
            // throws FormatException if the remainder is not an integer, and Substring throws on
            // an empty ID.
            MessageID = int.Parse(item.Id.Substring(1));
            ConversationID = conversationId;
            ConversationCreatorID = dbItem.ConversationCreatorID;
            Subject = new HighlightedTextPreview
            {
                Prefix = dbItem.Subject,
                HighlightedText = null,
                Suffix = null
            };
            Preview = preview;
            // Unlike the conversation constructor, IsNew comes straight from the row without
            // checking who wrote the message.
            IsNew = dbItem.IsNew;
            // The document's sort date serves as the message date.
            MessageDate = item.DefaultSortDate;
            MessageCreatorID = item.CreatorID;
            ConversationLastMessageCreatorID = dbItem.LastMessageCreatorID;
            ConversationLastMessageDate = dbItem.LastMessageDate;
        }
    }
}
