/*
 * Share link request for one vault item, with an optional expiry in ticks.
 */
namespace PrideTor
{
    public class GetVaultShareLinkParam
    {
        public int ItemID { get; set; }
        public long? ExpiresWhenTicks { get; set; }
    }
}
