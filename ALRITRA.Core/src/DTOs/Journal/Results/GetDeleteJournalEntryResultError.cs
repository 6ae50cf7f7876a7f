/*
 * Journal entry deletion errors; one member, ServerError, equal to 0.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum GetDeleteJournalEntryResultError
    {
        ServerError
    }
}
