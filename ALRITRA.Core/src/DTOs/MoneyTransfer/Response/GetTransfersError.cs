/*
 * Transfers fetch errors; just ServerError, with value 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetTransfersError
    {
        ServerError
    }
}
