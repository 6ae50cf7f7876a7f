/*
 * Page number and search term for listing voicemails.
 */
namespace ALRITRA.Core.DTOs.Calling.Requests
{
    public class GetVoicemailsRequest
    {
        public int PageNumber { get; set; }

        public string SearchTerm { get; set; }
    }
}
