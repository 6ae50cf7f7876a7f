/*
 * Failure kinds reported when creating a process checkout: a server error or a custom error.
 */
namespace ALRITRA.Core.Web.DTO.Payments.Requests
{
    public enum CreateProcessCheckoutResultError
    {
        ServerError,
        CustomError,
    }
}
