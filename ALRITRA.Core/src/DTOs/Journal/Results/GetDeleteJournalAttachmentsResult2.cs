/*
 * Shares the attachment deletion error type, but its payload is one JournalAttachment.
 */
using ALRITRA.Core.Models.Journal;

namespace ALRITRA.Core.DTOs.Journal.Results
{
    public class GetDeleteJournalAttachmentsResult2 : ApiRequestResult<JournalAttachment, GetDeleteJournalAttachmentsResultError>
    { }
}
