/*
 * Result carrying one JournalEntry, with GetJournalAttachmentsResultsError as its error type.
 */
using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetJournalEntryResult : ApiRequestResult<JournalEntry, GetJournalAttachmentsResultsError>
    { }
}
