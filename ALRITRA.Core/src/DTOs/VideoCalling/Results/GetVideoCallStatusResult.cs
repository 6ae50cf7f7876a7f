/*
 * Returns a VideoCallStatus; Status holds the enum's zero value when not assigned.
 */
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class GetVideoCallStatusResult : BaseApiRequestResult<GetVideoCallStatusError>
    {
        public VideoCallStatus Status { get; set; }
    }
}
