/*
 * Update result whose payload is the resulting JournalEntry.
 */
using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class UpdateJournalEntryParamResult : ApiRequestResult<JournalEntry, UpdateJournalEntryParamResultError>
    { }
}
