/*
 * Carries an auth token with the message and title of a new journal entry.
 */
namespace ALRITRA.Core.DTOs.Journal.Requests
{
    public class NewJournalEntryParam
    {
        public string AuthToken { get; set; }
        public string Message { get; set; }
        public string Title { get; set; }
    }
}
