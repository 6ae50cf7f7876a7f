/*
 * Journal entry edit errors; ServerError at 0 is the only member.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum GetEditJournalEntryResultError
    {
        ServerError
    }
}
