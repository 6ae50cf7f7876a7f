/*
 * Result wrapping one JournalPagedResultsDto, with GetJournalEntriesError as its error type.
 */
using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetJournalEntriesResult : ApiRequestResult<JournalPagedResultsDto, GetJournalEntriesError>
    {
    }
}
