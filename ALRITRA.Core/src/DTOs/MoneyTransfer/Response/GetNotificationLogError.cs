/*
 * Notification log fetch errors; one code, ServerError, equal to 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetNotificationLogError
    {
        ServerError
    }
}
