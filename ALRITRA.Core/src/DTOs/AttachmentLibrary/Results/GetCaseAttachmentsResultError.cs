/*
 * Case attachment listing errors; ServerError, numbered 0, is the sole code.
 */
namespace ALRITRA.Core.DTOs.AttachmentLibrary.Results
{
    public enum GetCaseAttachmentsResultError
    {
        ServerError
    }
}
