/*
 * Journal attachment fetch errors; the single code ServerError is 0.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum GetJournalAttachmentsResultsError
    {
        ServerError
    }
}
