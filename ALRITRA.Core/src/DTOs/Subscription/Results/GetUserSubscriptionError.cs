/*
 * User subscription fetch errors; ServerError, value 0, is the only code.
 */
namespace ALRITRA.Core.DTOs.Subscription.Results
{
    public enum GetUserSubscriptionError
    {
        ServerError
    }
}
