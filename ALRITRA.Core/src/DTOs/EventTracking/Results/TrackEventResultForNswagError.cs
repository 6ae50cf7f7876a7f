/*
 * TrackEventResultForNswag error codes; the single member ServerError equals 0.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Results
{
    public enum TrackEventResultForNswagError
    {
        ServerError
    }
}
