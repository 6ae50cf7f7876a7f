/*
 * Vault item attachment target: a thread ID and an optional reply ID.
 */
namespace PrideTor
{
    public class VaultAttachmentParam
    {
        public int ThreadID { get; set; }
        public int? ReplyID { get; set; }
        public int VaultItemID { get; set; }
    }
}
