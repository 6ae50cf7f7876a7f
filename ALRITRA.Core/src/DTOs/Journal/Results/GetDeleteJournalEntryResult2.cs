/*
 * Journal entry deletion result whose payload is a JournalEntry instead of a boolean result.
 */
using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetDeleteJournalEntryResult2 : ApiRequestResult<JournalEntry, GetDeleteJournalEntryResultError>
    { }
}
