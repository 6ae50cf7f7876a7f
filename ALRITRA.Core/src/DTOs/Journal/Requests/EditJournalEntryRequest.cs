using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Journal.Requests
{
    /// <summary>
    /// [Required] on ItemId never fails because int always has a value; only Message is really
    /// enforced.
    /// </summary>
    public class EditJournalEntryRequest
    {
        /// <summary>
        /// Gets or sets the identifier of the journal entry 
        /// </summary>
        /// <remarks>
        /// This member is required.
        /// </remarks>
        [Required]
        public int ItemId { get; set; }

        /// <summary>
        /// Gets or sets the message content of the journal entry
        /// </summary>
        /// <remarks>
        /// This member is required.
        /// </remarks>
        [Required]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the title of the journal entry
        /// </summary>
        public string Title { get; set; }
    }
}
