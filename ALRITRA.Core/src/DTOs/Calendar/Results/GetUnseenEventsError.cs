/*
 * Unseen events fetch errors; the only member is ServerError, value 0.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetUnseenEventsError
    {
        ServerError
    }
}
