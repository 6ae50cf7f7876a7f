/*
 * Errors when fetching an event for colour update; only ServerError (0).
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetEventForColorUpdateError
    {
        ServerError
    }
}
