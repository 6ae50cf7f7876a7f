/*
 * Returns a calculated ReportInfoForPurchase, with errors typed as PPdfRecordResultError.
 */
using ALRITRA.Core.DTOs;

namespace ALRITRA.Core.DTOs.Records.Results
{
    public class CalculateRecordResult : ApiRequestResult<ReportInfoForPurchase, PPdfRecordResultError>
    {
    }
}
