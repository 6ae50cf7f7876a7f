namespace ALRITRA.Core.DTOs.Token.Results
{
    /// <summary>
    /// None names the same value as ServerError (0), the code an unset or thrown result carries.
    /// </summary>
    public enum RevokeRefreshTokenResultError
    {
        ServerError,
        None = ServerError
    }
}
