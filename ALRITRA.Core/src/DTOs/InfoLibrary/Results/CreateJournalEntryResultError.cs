/*
 * Journal entry creation errors; ServerError, value 0, is the only one.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public enum CreateJournalEntryResultError
    {
        ServerError
    }
}
