/*
 * Actions written to the vault log: session login and logout, then deletion and download.
 */
namespace ALRITRA.Core.Models.Vault
{
    public enum VaultLogActionID
    {
        Login = 1,
        Logout = 2,

        Deleted = 3,
        Download = 4,
    }
}
