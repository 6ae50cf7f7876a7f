/*
 * Carries a message body, sender and message ID as plain strings.
 */
namespace ALRITRA.Core.ThirdParty.Twilio
{
    public class TwilioWebhookQueueMessage
    {
        public string Body { get; set; }
        public string From { get; set; }
        public string MessageId { get; set; }
    }
}
