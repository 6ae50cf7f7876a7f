/*
 * Deleted-events fetch errors; only ServerError, value 0, is declared.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetDeletedEventsError
    {
        ServerError
    }
}
