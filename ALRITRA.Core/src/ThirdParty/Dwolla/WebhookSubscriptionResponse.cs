namespace ALRITRA.Core.ThirdParty.Dwolla
{
    /// <summary>
    /// A webhook subscription registered with Dwolla.
    /// </summary>
    public class WebhookSubscriptionResponse : BaseResponse
    {
        public string Id { get; set; }

        public string Url { get; set; }
    }
}
