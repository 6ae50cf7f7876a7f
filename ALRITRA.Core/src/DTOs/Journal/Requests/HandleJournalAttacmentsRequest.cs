/*
 * Carries a Required ItemId and an unmarked UserId for handling journal attachments.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Journal.Requests
{
    public class HandleJournalAttacmentsRequest
    {
        [Required]
        public int ItemId { get; set; }
        public int UserId { get; set; }
    }
}
