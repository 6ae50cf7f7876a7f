/*
 * Adds no members to the base result typed by TrackEventError.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Results
{
    public class TrackEventResult : BaseApiRequestResult<TrackEventError>
    {
    }
}
