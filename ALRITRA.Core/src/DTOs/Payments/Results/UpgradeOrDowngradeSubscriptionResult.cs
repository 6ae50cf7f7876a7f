/*
 * Subscription change result adding nothing beyond BaseApiRequestResult with its error type.
 */
namespace ALRITRA.Core.DTOs.Payments.Results
{
    public class UpgradeOrDowngradeSubscriptionResult : BaseApiRequestResult<UpgradeOrDowngradeSubscriptionError>
    {
    }
}
