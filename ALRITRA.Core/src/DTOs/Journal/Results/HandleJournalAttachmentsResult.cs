/*
 * Result of handling journal attachments, reporting through a BooleanApiResult payload.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class HandleJournalAttachmentsResult : ApiRequestResult<BooleanApiResult, HandleJournalAttachmentsResultsError>
    { }
}
