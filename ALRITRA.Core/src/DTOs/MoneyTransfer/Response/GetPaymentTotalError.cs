/*
 * Payment total fetch errors; ServerError, value 0, stands alone.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetPaymentTotalError
    {
        ServerError
    }
}
