/*
 * Result whose payload is a plain string.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Results
{
    public class ConsentUrlResult : ApiRequestResult<string, ConsentUrlResultError>
    {
    }
}
