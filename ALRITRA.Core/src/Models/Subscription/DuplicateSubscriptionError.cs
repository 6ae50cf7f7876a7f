namespace ALRITRA.Core.Models.Subscription
{
    /// <summary>
    /// None is zero, so the default value means there is no duplicate.
    /// </summary>
    public enum DuplicateSubscriptionError
    {
        None,
        BraintreeBraintree,
        BraintreeApple,
        AppleApple,

        /// <summary>
        /// The app's names for the same cases; the website subscription is the Braintree one.
        /// </summary>
        NoError = None,
        WebsiteOnly = BraintreeBraintree,
        AppleAndWebsite = BraintreeApple,
        AppleOnly = AppleApple,
        MoreThanOneSubscriptionFromAppStore = AppleApple
    }
}
