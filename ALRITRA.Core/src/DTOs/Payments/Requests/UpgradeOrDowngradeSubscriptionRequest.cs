/*
 * Empty request type for upgrading or downgrading a subscription; it carries no fields.
 */
namespace ALRITRA.Core.DTOs.Payments.Requests
{
    public class UpgradeOrDowngradeSubscriptionRequest
    {
    }
}
