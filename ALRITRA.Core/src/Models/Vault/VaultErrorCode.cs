/*
 * Reasons a vault operation is refused, numbered implicitly from 0 in listed order.
 */
namespace ALRITRA.Core.Models.Vault
{
    public enum VaultErrorCode
    {
        InvalidFolderType,
        InvalidFolderName,
        InvalidFolderDepth,
        InvalidObjectOwner,
        NotEnoughFreeSpace,
        InvalidFileFileSize,
    }
}
