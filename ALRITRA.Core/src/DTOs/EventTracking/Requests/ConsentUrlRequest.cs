/*
 * Email and cookie used to request a consent link.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Requests
{
    public class ConsentUrlRequest
    {
        public string Email { get; set; }

        public string Cookie { get; set; }
    }
}
