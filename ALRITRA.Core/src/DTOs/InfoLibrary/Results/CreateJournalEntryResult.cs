/*
 * Result of creating a journal entry, with CreateJournalEntryResultError as its error type.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class CreateJournalEntryResult : BaseApiRequestResult<CreateJournalEntryResultError>
    {
    }
}
