/*
 * Plaid error log creation errors; ServerError, at 0, is alone.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum CreatePlaidErrorLogError
    {
        ServerError
    }
}
