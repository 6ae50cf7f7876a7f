/*
 * Pairs an auth token string with an ItemID that may be null.
 */
namespace ALRITRA.Core.DTOs.Journal.Requests
{
    public class DeleteJournalEntryParam
    {
        public string AuthToken { get; set; }
        public int? ItemID { get; set; }
    }
}
