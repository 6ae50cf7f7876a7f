/*
 * Result type pairing a GetPaymentTotalResponse with GetPaymentTotalError through
 * ApiRequestResult.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    public class GetPaymentTotalResult : ApiRequestResult<GetPaymentTotalResponse, GetPaymentTotalError>
    {
    }
}
