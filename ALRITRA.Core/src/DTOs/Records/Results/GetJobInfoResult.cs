/*
 * Returns a job's ReportInfoForPurchase, with errors typed as GetJobInfoResultError.
 */
using ALRITRA.Core.DTOs;

namespace ALRITRA.Core.DTOs.Records.Results
{
    public class GetJobInfoResult : ApiRequestResult<ReportInfoForPurchase, GetJobInfoResultError>
    {
    }
}
