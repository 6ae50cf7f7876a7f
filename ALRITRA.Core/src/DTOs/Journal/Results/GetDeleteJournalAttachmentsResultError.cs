/*
 * Journal attachment deletion errors; ServerError (0) is the sole code.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum GetDeleteJournalAttachmentsResultError
    {
        ServerError
    }
}
