/*
 * Asks for a Required page of message threads with an optional search term.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class GetMessageThreadsRequest
    {
        [Required]
        public int Page { get; set; }
        public string SearchTerm { get; set; }
    }
}
