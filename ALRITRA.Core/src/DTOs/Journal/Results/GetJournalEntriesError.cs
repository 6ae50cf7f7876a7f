/*
 * Journal entries fetch errors; only ServerError, which has value 0.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum GetJournalEntriesError
    {
        ServerError
    }
}
