/*
 * Table entity that maps a sent message's partition and row keys to an orchestration ID and a
 * phone number, stored in the SentMessages table.
 */
namespace ALRITRA.Core.Models.Sms
{
    public class SmsMappingForTwilioWebhook
    {
        public const string TableName = "SentMessages";
        public string PartitionKey { get; set; }
        public string RowKey { get; set; }
        public string OrchestrationId { get; set; }
        public string PhoneNumber { get; set; }
    }
}
