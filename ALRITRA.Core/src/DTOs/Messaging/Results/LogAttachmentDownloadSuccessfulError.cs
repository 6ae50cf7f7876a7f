/*
 * Attachment download logging errors; only ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum LogAttachmentDownloadSuccessfulError
    {
        ServerError
    }
}
