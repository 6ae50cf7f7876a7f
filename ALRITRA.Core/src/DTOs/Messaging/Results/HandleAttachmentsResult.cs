/*
 * Result of handling message attachments, reporting through a BooleanApiResult payload.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class HandleAttachmentsResult : ApiRequestResult<BooleanApiResult, HandleAttachmentsResultsError>
    { }
}
