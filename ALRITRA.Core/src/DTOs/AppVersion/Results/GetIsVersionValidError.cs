/*
 * GetIsVersionValidResult's error code type; its one member, ServerError, is 0.
 */
namespace ALRITRA.Core.DTOs.AppVersion.Results
{
    public enum GetIsVersionValidError
    {
        ServerError
    }
}
