/*
 * Carries the target JournalEntryID with the new message and title for a journal entry update.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.DTOs.Journal.Requests
{
    public class UpdateJournalEntryParam
    {
        public int JournalEntryID { get; set; }
        public string Message { get; set; }
        public string Title { get; set; }
    }
}
