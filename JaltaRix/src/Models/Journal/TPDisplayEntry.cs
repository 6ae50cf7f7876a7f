/*
 * Extends JournalEntry with a title line and a one-line preview for journal list rows. Each
 * constructor copies the entry fields and then picks the display text. The TPJournalEntry
 * constructor maps into a JournalEntry with no Title, so such entries show "Untitled" whenever
 * they have a message.
 */
using System;

using ALRITRA.Core.Models.Journal;
using PrideTor.SelmeVan;

namespace JaltaRix.Models.Journal
{
    public class TPDisplayEntry : JournalEntry
    {
        public string TitleLine { get; set; }
        public string PreviewLine { get; set; }

        /// <summary>
        /// The gen-1 journal list passes the API's TPJournalEntry, which has no title.
        /// </summary>
        public TPDisplayEntry(TPJournalEntry entry) : this(new JournalEntry
        {
            AttachmentCount = entry.AttachmentCount, CaseID = entry.CaseID, CreatedWhen = entry.CreatedWhen,
            Deleted = entry.Deleted, ItemID = entry.ItemID, Message = entry.Message, UserID = entry.UserID
        })
        {
        }

        public TPDisplayEntry(JournalEntry entry) : base()
        {
            AttachmentCount = entry.AttachmentCount;
            CaseID = entry.CaseID;
            CreatedWhen = entry.CreatedWhen;
            Deleted = entry.Deleted;
            ItemID = entry.ItemID;
            Message = entry.Message;
            UserID = entry.UserID;
            Title = entry.Title;

            // An empty or null message gives the placeholder lines even when a title exists.
            if (!string.IsNullOrEmpty(Message))
            {
                TitleLine = !string.IsNullOrWhiteSpace(Title) ? Title : "Untitled";
                // Only Environment.NewLine sequences are removed, with no space put in their
                // place. For example, where it is "\n", "a\nb" becomes "ab"; other line-break
                // styles remain.
                PreviewLine = Message.Replace(Environment.NewLine, "").Trim();
            }
            else
            {
                TitleLine = "New Entry";
                PreviewLine = "No Entry Preview Text";
            }
        }
    }
}
