/*
 * Carries a single Channel string, with no validation attributes applied.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    public class GetRecordingUrlRequest
    {
        public string Channel { get; set; }
    }

}
