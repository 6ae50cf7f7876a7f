/*
 * Result for deleting journal attachments, reporting through a BooleanApiResult payload.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetDeleteJournalAttachmentsResult : ApiRequestResult<BooleanApiResult, GetDeleteJournalAttachmentsResultError>
    { }
}
