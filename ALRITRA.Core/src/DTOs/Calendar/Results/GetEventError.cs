/*
 * Single-event fetch errors in declaration order: ServerError 0, NotFound 1, RecurrenceError 2.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetEventError
    {
        ServerError,
        NotFound,
        RecurrenceError
    }
}
