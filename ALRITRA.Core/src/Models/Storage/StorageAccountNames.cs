/*
 * Holds two storage account names as constants, one of them with a dev suffix.
 */
namespace ALRITRA.Core.Models.Storage
{
    public class StorageAccountNames
    {
        public const string bribeviav2 = "bribeviav2";
        public const string bribeviav2dev = "bribeviav2dev";
    }
}
