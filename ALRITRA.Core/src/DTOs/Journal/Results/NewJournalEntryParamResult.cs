/*
 * Defines the payload that holds a new entry's JournalEntryID and the result type that carries it.
 */
using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class NewJournalEntryResult
    {
        public int JournalEntryID { get; set; }
    }

    public class NewJournalEntryParamResult : ApiRequestResult<NewJournalEntryResult, NewJournalEntryParamResultError>
    {
    }
}
