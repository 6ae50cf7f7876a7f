/*
 * Request body with one Required integer Id naming a journal entry.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Journal.Requests
{
    public class DeleteJournalEntryRequest
    {
        [Required]
        public int Id { get; set; }
    }
}
