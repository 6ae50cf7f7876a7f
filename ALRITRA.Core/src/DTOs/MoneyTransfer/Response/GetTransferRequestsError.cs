/*
 * Transfer requests fetch errors; ServerError (0) is the only one.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetTransferRequestsError
    {
        ServerError
    }
}
