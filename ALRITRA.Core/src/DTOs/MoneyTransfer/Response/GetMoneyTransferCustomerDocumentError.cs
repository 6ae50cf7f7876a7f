/*
 * Customer document fetch errors; only ServerError, at 0.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public enum GetMoneyTransferCustomerDocumentError
    {
        ServerError
    }
}
