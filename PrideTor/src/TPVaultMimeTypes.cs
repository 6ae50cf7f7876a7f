/*
 * Exposes one shared read-only MIME type string, Folder, for vault items.
 */
namespace PrideTor
{
    public class TPVaultMimeTypes
    {
        public readonly static string Folder = "application/vnd.dranevel.folder";
    }
}
