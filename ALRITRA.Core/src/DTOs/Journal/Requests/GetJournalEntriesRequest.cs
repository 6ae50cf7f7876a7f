/*
 * Asks for one page of journal entries, with an optional search term and a preview length that
 * defaults to 250.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Journal.Requests
{
    public class GetJournalEntriesRequest
    {
        [Required]
        public int Page { get; set; }
        public string SearchTerm { get; set; }
        public int PreviewLength { get; set; } = 250;
    }
}
