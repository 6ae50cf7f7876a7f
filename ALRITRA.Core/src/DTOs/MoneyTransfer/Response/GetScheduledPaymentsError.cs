/*
 * Scheduled payments fetch errors; only ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetScheduledPaymentsError
    {
        ServerError
    }
}
