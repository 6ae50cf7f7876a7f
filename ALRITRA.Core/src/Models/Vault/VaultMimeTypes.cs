/*
 * Holds the MIME type string that marks vault folders.
 */
namespace ALRITRA.Core.Models.Vault
{
    public class VaultMimeTypes
    {
        public static readonly string Folder = "application/vnd.dranevel.folder";

        public VaultMimeTypes()
        {

        }
    }
}
