namespace ALRITRA.Core.DTOs.LorlaRioCalling.Results
{
    /// <summary>
    /// None names the same value as ServerError (0), the code an unset or thrown result carries.
    /// </summary>
    public enum CreateRoomError
    {
        ServerError,
        None = ServerError
    }
}
