/*
 * Web toggle login errors; ServerError (0) is the sole code.
 */
namespace ALRITRA.Core.DTOs.Token.Results
{
    public enum WebToggleLoginResultError
    {
        ServerError
    }
}
