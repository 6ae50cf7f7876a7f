/*
 * IAV error log creation errors; only ServerError, value 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum CreateIavErrorLogError
    {
        ServerError
    }
}
