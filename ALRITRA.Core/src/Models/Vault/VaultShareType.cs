/*
 * Integer codes for how a vault item is shared: by link (1) or email (2).
 */
namespace ALRITRA.Core.Models.Vault
{
    public static class VaultShareType
    {
        public const int ShareLink = 1;
        public const int ShareEmail = 2;
    }
}
