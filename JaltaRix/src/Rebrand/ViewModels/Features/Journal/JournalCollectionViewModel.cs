/*
 * Holds one journal entry's fields for a list row and derives the row's title and preview text
 * from Message and Title.
 */
using System;
using System.Linq;
using ALRITRA.Core.Models.Vault;

namespace JaltaRix.Rebrand.ViewModels.Features.Journal
{
    public class JournalCollectionViewModel : BaseViewModel
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int CaseID { get; set; }
        public string? Message { get; set; }
        public DateTime CreatedWhen { get; set; }
        public bool Deleted { get; set; }
        public int AttachmentCount { get; set; }
        public string? Title { get; set; }

        /// <summary>
        /// Message is checked first. If Message is null or empty, the result is the placeholder
        /// even when Title is set. If Message has text, a blank Title such as "  " gives
        /// "Untitled".
        /// </summary>
        public string TitleLine
        {
            get
            {
                if (!string.IsNullOrEmpty(Message))
                {
                    if (string.IsNullOrWhiteSpace(Title))
                    {
                        return "Untitled";
                    }

                    return Title;
                }

                return "No Entry Preview Text";
            }
        }

        /// <summary>
        /// Example: " Hi" + NewLine + "there " becomes "Hithere", because the line break is removed
        /// with no space put in its place.
        /// </summary>
        public string PreviewLine
        {
            get
            {
                if (!string.IsNullOrEmpty(Message))
                {
                    // remove any new lines inside the Message string, then remove any whitespace from the start/end of the string
                    return Message.Replace(Environment.NewLine, "").Trim();
                }

                return "New Entry";
            }
        }
    }
}
