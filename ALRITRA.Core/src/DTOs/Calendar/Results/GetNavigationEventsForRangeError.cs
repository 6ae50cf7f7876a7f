/*
 * Navigation range fetch errors; single member ServerError, value 0.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetNavigationEventsForRangeError
    {
        ServerError
    }
}
