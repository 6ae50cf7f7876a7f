/*
 * IAV token fetch errors; just ServerError, which is 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetIavTokenError
    {
        ServerError
    }
}
