/*
 * Subscription change errors; one member, ServerError, at 0.
 */
namespace ALRITRA.Core.DTOs.Payments.Results
{
    public enum UpgradeOrDowngradeSubscriptionError
    {
        ServerError
    }
}
