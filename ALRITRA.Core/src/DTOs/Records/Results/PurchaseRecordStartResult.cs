/*
 * Returns a StartReportResult for a started record purchase, with its own typed error.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public class PurchaseRecordStartResult : ApiRequestResult<StartReportResult, PurchaseRecordStartResultError>
    {
    }
}
