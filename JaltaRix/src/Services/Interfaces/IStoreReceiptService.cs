/*
 * Two async calls: saving a receipt JSON with store type, key and transaction identifier, and
 * logging a restore with a nullable success flag.
 */
using System.Threading.Tasks;
using ALRITRA.Core.Models.Logging;
using ALRITRA.Core.Models.Purchases;

namespace JaltaRix.Services.Interfaces
{
    public interface IStoreReceiptService
    {
        Task SaveReceiptAsync(string json, StoreType storeType, string key, string transactionIdentifier);
        Task LogReceiptRestore(string userId, StoreType storeType, string customerInfoJson, bool? successful, ReceiptRestoreType restoreType);
    }
}
