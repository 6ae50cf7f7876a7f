/*
 * Temporary web token errors; the single member ServerError equals 0.
 */
namespace ALRITRA.Core.DTOs.Token.Results
{
    public enum GetTempWebTokenError
    {
        ServerError
    }
}
