/*
 * Vault error codes; InvalidFolderType is 0, so an unset code reads as it.
 */
namespace PrideTor
{
    public enum TPVaultErrorCode
    {
        InvalidFolderType = 0,
        InvalidFolderName = 1,
        InvalidFolderDepth = 2,
        InvalidObjectOwner = 3,
        NotEnoughFreeSpace = 4,
        InvalidFileFileSize = 5
    }
}
