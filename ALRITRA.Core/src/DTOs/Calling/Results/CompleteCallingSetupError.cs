/*
 * Calling setup completion errors; the one code, ServerError, is 0.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    public enum CompleteCallingSetupError
    {
        ServerError
    }
}
