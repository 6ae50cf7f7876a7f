/*
 * Transfer fees fetch errors; the single code ServerError is 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetTransferFeesError
    {
        ServerError
    }
}
