/*
 * Balance fetch errors; the single member ServerError equals 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetBalanceResultError
    {
        ServerError
    }
}
