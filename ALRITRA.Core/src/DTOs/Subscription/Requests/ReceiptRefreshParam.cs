/*
 * Holds the receipt data to refresh.
 */
namespace ALRITRA.Core.DTOs.Subscription.Requests
{
    public class ReceiptRefreshParam
    {
        public string ReceiptData { get; set; }
    }
}
