/*
 * Match information update errors; only ServerError, value 0.
 */
namespace ALRITRA.Core.DTOs.Signup.Results
{
    public enum UpdateMatchInformationError
    {
        ServerError
    }
}
