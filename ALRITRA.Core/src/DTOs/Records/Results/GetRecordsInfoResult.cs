/*
 * Returns RecordsInfo pricing data, with errors typed as GetRecordsInfoResultError.
 */
using ALRITRA.Core.DTOs;

namespace ALRITRA.Core.DTOs.Records.Results
{
    public class GetRecordsInfoResult : ApiRequestResult<RecordsInfo, GetRecordsInfoResultError>
    {
    }
}
