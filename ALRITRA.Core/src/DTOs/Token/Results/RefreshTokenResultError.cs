/*
 * Defines two error kinds: a server failure or an invalid token.
 */
namespace ALRITRA.Core.DTOs.Token.Results
{
    public enum RefreshTokenResultError
    {
        ServerError,
        Invalid
    }

}
