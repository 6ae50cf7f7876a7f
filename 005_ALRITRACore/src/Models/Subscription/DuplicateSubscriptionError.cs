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
        AppleApple
    }
}
