/*
 * Consent URL result errors; one member, ServerError, at value 0.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Results
{
    public enum ConsentUrlResultError
    {
        ServerError
    }
}
