/*
 * Result for deleting a journal entry, with a BooleanApiResult payload.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetDeleteJournalEntryResult : ApiRequestResult<BooleanApiResult, GetDeleteJournalEntryResultError>
    { }
}
