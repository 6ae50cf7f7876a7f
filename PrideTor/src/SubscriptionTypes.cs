/*
 * Subscription sources; None is 0, so default(SubscriptionTypes) is None.
 */
using PrideTor.HelperClasses;

namespace PrideTor
{
    public enum SubscriptionTypes
    {
        None = 0,
        Braintree = 1,
        Apple = 2,
        AppleRenewing = 3
    }
}
