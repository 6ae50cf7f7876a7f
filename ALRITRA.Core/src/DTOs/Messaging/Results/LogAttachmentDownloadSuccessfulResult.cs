/*
 * Result with no payload for logging a completed attachment download.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public class LogAttachmentDownloadSuccessfulResult : BaseApiRequestResult<LogAttachmentDownloadSuccessfulError>
    { }
}
