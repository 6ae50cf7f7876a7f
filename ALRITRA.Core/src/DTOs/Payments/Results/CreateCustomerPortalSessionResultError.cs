/*
 * Customer portal session errors; only ServerError, value 0.
 */
namespace ALRITRA.Core.DTOs.Payments.Results
{
    public enum CreateCustomerPortalSessionResultError
    {
        ServerError
    }
}
