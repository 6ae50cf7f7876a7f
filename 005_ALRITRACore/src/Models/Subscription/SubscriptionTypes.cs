namespace ALRITRA.Core.Models.Subscription
{
    /// <summary>
    /// None is zero, so the default value means there is no subscription.
    /// </summary>
    public enum SubscriptionTypes
    {
        None,
        Braintree,
        Apple,
        AppleRenewing,
        Stripe,
        PlayStore,
        Promotional,
        Amazon
    }
}
