/*
 * Represents one entry in a message thread, such as a reply or a thread-view event, with its
 * timestamps, author, optional file name, duration and attachments. Items sort by UTC entry time
 * through CompareTo, and AddAttachment creates the attachment list on first use. Two factory
 * methods build otherwise empty items of a fixed type.
 */
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.Messaging
{
    public class MessagingThreadItem : IComparable<MessagingThreadItem>
    {
        public ThreadItemType ItemType { get; set; }

        public int ItemID { get; set; }

        public string Message { get; set; }

        public DateTime EntryDate { get; set; }

        public DateTime EntryDateUtc { get; set; }

        public DateTime? AltEntryDateUtc { get; set; }

        public int CaseID { get; set; }

        public int ThreadID { get; set; }

        public int UserID { get; set; }

        public string Name { get; set; }

        public string FileName { get; set; }

        public string Initials { get; set; }

        public int Duration { get; set; }

        public List<Attachment> Attachments { get; set; }

        public bool IsBlobDeleted { get; set; }

        public MessagingThreadItem() { }

        public MessagingThreadItem(ThreadItemType itemType)
        {
            ItemType = itemType;
        }

        /// <summary>
        /// Orders by EntryDateUtc only, ignoring AltEntryDateUtc, so sorting a list puts earlier
        /// items first; a null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(MessagingThreadItem other)
        {
            return EntryDateUtc.CompareTo(other.EntryDateUtc);
        }

        /// <summary>
        /// Attachments stays null until the first call, so code reading it must handle null for
        /// items without attachments.
        /// </summary>
        public void AddAttachment(Attachment att)
        {
            if (Attachments == null)
            {
                Attachments = new List<Attachment>();
            }

            Attachments.Add(att);
        }

        /// <summary>
        /// Only ItemType is set; every other property keeps its default until the caller fills it.
        /// </summary>
        public static MessagingThreadItem GetReplyItem()
        {
            return new MessagingThreadItem
            {
                ItemType = ThreadItemType.Reply
            };
        }

        public static MessagingThreadItem GetThreadViewEventItem()
        {
            return new MessagingThreadItem
            {
                ItemType = ThreadItemType.ThreadViewEvent
            };
        }
    }
}
