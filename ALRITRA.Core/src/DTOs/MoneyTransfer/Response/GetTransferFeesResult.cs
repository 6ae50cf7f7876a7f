/*
 * Result type pairing MoneyTransferFees with GetTransferFeesError through ApiRequestResult.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    using ALRITRA.Core.Models.MoneyTransfer;

    public class GetTransferFeesResult : ApiRequestResult<MoneyTransferFees, GetTransferFeesError>
    { 
    }
}
