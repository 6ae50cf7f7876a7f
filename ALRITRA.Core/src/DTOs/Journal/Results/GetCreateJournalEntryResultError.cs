/*
 * Journal entry creation result errors; only ServerError, value 0.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum GetCreateJournalEntryResultError
    {
        ServerError
    }
}
