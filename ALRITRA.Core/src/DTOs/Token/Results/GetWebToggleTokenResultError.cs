/*
 * Web toggle token errors; only ServerError, numbered 0.
 */
namespace ALRITRA.Core.DTOs.Token.Results
{
    public enum GetWebToggleTokenResultError
    {
        ServerError
    }
}
