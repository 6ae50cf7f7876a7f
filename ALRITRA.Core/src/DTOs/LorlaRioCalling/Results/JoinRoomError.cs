/*
 * Room join errors; the single member ServerError has value 0.
 */
namespace ALRITRA.Core.DTOs.LorlaRioCalling.Results
{
    public enum JoinRoomError
    {
        ServerError
    }
}
