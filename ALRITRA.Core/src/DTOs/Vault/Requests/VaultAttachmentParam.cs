/*
 * Links a vault item to a thread ID and an optional reply ID.
 */
namespace ALRITRA.Core.DTOs.Vault.Requests
{
    public class VaultAttachmentParam
    {

        public int ThreadID { get; set; }
        public int? ReplyID { get; set; }
        public int VaultItemID { get; set; }
    }
}
