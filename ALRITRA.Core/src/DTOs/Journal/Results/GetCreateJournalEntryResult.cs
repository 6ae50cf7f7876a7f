/*
 * Result whose payload is the created JournalEntry, with GetCreateJournalEntryResultError as its
 * error type.
 */
using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetCreateJournalEntryResult : ApiRequestResult<JournalEntry, GetCreateJournalEntryResultError>
    { }
}
