/*
 * Pairs a PaymentResult value with one of four error kinds through ApiRequestResult.
 */
using ALRITRA.Core.Models.Payments;

namespace ALRITRA.Core.DTOs.Records.Results
{
    public class PurchaseRecordResult : ApiRequestResult<PaymentResult, PurchaseRecordResultError>
    {
    }

    public enum PurchaseRecordResultError
    {
        ServerError,
        TransactionError,
        Conflict,
        NotFound
    }
}
