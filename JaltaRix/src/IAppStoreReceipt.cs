/*
 * Contract for reading receipt data as a string and starting receipt refreshes.
 */
using System;

namespace JaltaRix
{
    public interface IAppStoreReceipt
    {
        string GetReceiptData();
        void StartReceiptRefreshRequest();
        void StartHiddenReceiptRefreshRequest(EventHandler Finished);
    }
}
