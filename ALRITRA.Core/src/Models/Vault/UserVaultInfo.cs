/*
 * Carries a vault user's name, email, string user ID and quota bytes used.
 */
namespace ALRITRA.Core.Models.Vault
{
    public class UserVaultInfo
    {
        public string FullName { get; set; }
        public string Email { get; set; }
        public string UserID { get; set; }

        public long QuotaBytesUsed { get; set; }

    }
}
