/*
 * Adds a VideoCallStatus NewStatus to the success and error fields coded with
 * UpdateVideoCallStatusError.
 */
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class UpdateVideoCallStatusResult : BaseApiRequestResult<UpdateVideoCallStatusError>
    {
        public VideoCallStatus NewStatus { get; set; }
    }
}
