/*
 * Errors for the has-new-deleted-events check; just ServerError at 0.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum GetHasNewDeletedEventsError
    {
        ServerError
    }
}
