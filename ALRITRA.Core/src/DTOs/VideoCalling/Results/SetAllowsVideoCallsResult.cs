/*
 * Plain success and SetAllowsVideoCallsError outcome with no payload of its own.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class SetAllowsVideoCallsResult : BaseApiRequestResult<SetAllowsVideoCallsError>
    {

    }
}
