/*
 * New journal entry parameter errors; only ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum NewJournalEntryParamResultError
    {
        ServerError
    }
}
