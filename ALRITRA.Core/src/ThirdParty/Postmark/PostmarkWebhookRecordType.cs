/*
 * Postmark webhook record-type names held as static readonly strings. Unlike const values, they
 * cannot serve as switch case labels.
 */
namespace ALRITRA.Core.ThirdParty.Postmark
{
    public class PostmarkWebhookRecordType
    {
        public static readonly string Delivery = "Delivery";
        public static readonly string Bounce = "Bounce";
        public static readonly string SpamComplaint = "SpamComplaint";

        public PostmarkWebhookRecordType()
        {
        }
    }
}
