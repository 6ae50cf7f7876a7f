/*
 * Journal entry update parameter errors; ServerError (0) is the only code.
 */
namespace ALRITRA.Core.DTOs.Journal.Results
{
    public enum UpdateJournalEntryParamResultError
    {
        ServerError
    }
}
