/*
 * Result type pairing an int value with GetNewTransferCountError through ApiRequestResult.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public class GetNewTransferCountResponse : ApiRequestResult<int, GetNewTransferCountError>
    {
    }
}
