/*
 * Link token fetch errors; the lone member ServerError has value 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetLinkTokenError
    {
        ServerError
    }
}
