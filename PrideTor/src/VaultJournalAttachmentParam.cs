/*
 * Pairs a journal entry ID with a vault item ID.
 */
namespace PrideTor
{
    public class VaultJournalAttachmentParam
    {        
        public int JournalEntryID { get; set; }
        public int VaultItemID { get; set; }
    }
}
