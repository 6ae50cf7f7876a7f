/*
 * Edit result with no payload, only the inherited success flag and error fields.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetEditJournalEntryResult : BaseApiRequestResult<GetEditJournalEntryResultError>
    { }
}
