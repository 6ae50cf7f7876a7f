/*
 * Queue payload that asks for a refund of an SMS transaction and carries which attempt this is.
 */
namespace ALRITRA.Core.Models.Sms
{
    public class SmsPendingRefundQueueMessage
    {
        public int UserID { get; set; }
        public string TransactionID { get; set; }
        public decimal RefundAmount { get; set; }
        public int AttemptNumber { get; set; }
    }
}
