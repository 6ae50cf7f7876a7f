/*
 * Event tracking errors; ServerError, value 0, is the only code.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Results
{
    public enum TrackEventError
    {
        ServerError
    }
}
