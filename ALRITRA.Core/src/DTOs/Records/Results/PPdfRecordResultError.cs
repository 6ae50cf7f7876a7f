/*
 * PPdfRecordResult error codes; just ServerError, which has value 0.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public enum PPdfRecordResultError
    {
        ServerError
    }
}
