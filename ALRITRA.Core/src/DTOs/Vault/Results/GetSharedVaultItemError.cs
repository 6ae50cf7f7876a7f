/*
 * Shared vault item fetch errors; only ServerError, value 0.
 */
namespace ALRITRA.Core.DTOs.Vault.Results
{
    public enum GetSharedVaultItemError
    {
        ServerError
    }
}
