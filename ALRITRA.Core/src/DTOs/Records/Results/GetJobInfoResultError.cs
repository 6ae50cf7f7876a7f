/*
 * Job info fetch errors; the single code ServerError equals 0.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public enum GetJobInfoResultError
    {
        ServerError
    }
}
