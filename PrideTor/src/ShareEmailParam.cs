/*
 * Share-by-email request: recipient email, note, vault item ID and optional expiry ticks.
 */
namespace PrideTor
{
    public class ShareEmailParam
    {
        public string Email { get; set; }
        public string Note { get; set; }
        public int VaultItemID { get; set; }
        public long? ExpiresWhenTicks { get; set; }
    }
}
