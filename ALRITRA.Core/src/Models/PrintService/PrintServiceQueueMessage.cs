/*
 * Holds a record order ID, one of its item IDs, and a flag for printing the order receipt.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.PrintService
{
    public class PrintServiceQueueMessage
    {
        public int RecordOrderID { get; set; }
        public int RecordOrderItemID { get; set; }

        public bool PrintOrderReceipt { get; set; }
    }
}
