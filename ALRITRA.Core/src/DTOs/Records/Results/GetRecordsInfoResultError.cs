/*
 * Records info fetch errors; ServerError (0) is the only one.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public enum GetRecordsInfoResultError
    {
        ServerError
    }
}
