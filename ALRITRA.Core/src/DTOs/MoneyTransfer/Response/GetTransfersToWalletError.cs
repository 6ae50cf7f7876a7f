/*
 * Wallet transfers fetch errors; the sole member ServerError equals 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetTransfersToWalletError
    {
        ServerError
    }
}
