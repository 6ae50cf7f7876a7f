/*
 * Attachment handling errors; just ServerError, which equals 0.
 */
namespace ALRITRA.Core.DTOs.Messaging.Results
{
    public enum HandleAttachmentsResultsError
    {
        ServerError
    }
}
