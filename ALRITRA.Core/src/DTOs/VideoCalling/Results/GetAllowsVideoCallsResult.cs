/*
 * Nullable AllowsVideoCalls keeps an unknown setting distinct from false.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class GetAllowsVideoCallsResult : BaseApiRequestResult<GetAllowsVideoCallsError>
    {
        public bool? AllowsVideoCalls { get; set; }
    }
}
