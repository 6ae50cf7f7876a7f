/*
 * Result carrying an AttachmentsPagedResultsDto, with the error type CaseAttachmentResult also
 * uses.
 */
namespace ALRITRA.Core.DTOs.AttachmentLibrary.Results
{
    public class GetCaseAttachmentsResult : ApiRequestResult<AttachmentsPagedResultsDto, GetCaseAttachmentsResultError>
    {
    }
}
