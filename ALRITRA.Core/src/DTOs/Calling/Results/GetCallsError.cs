/*
 * Call list fetch errors; ServerError with value 0 is the sole member.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    public enum GetCallsError
    {
        ServerError
    }
}
