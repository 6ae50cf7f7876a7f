using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Journal.Requests
{
    public class CreateJournalEntryRequest
    {
        /// <summary>
        /// Gets or sets the message content of the journal entry
        /// </summary>
        /// <remarks>
        /// This member is required
        /// </remarks>
        [Required]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the title of the journal entry
        /// </summary>
        public string Title { get; set; }
    }
}
