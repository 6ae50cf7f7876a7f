/*
 * Holds a transaction ID and its receipt data to verify.
 */
namespace ALRITRA.Core.DTOs.Subscription.Requests
{
    public class ReceiptVerifyParam
    {
        public string TransactionID { get; set; }
        public string ReceiptData { get; set; }
    }
}
