/*
 * Journal attachment handling errors; ServerError, value 0, stands alone.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum HandleJournalAttachmentsResultsError
    {
        ServerError
    }
}
