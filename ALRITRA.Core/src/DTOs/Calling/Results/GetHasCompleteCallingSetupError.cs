/*
 * Errors for the setup-complete check; ServerError, value 0, only.
 */
namespace ALRITRA.Core.DTOs.Calling.Results
{
    public enum GetHasCompleteCallingSetupError
    {
        ServerError
    }
}
