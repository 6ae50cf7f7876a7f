/*
 * Returns the recording URL as a string Value and adds no members.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class GetRecordingUrlResult : ApiRequestResult<string, GetRecordingUrlError>
    {
    }
}
