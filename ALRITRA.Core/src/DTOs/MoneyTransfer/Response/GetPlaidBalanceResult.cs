/*
 * Balance result that reuses CreateTransferError as its error type.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public class GetPlaidBalanceResult : ApiRequestResult<GetPlaidBalanceResponse, CreateTransferError>
    {
    }
}
