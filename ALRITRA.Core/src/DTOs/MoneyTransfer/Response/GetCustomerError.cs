/*
 * Customer fetch errors; one member, ServerError, with value 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetCustomerError
    {
        ServerError
    }
}
