/*
 * Room completion errors; ServerError, value 0, is the only one.
 */
namespace ALRITRA.Core.DTOs.LorlaRioCalling.Results
{
    public enum CompleteRoomError
    {
        ServerError
    }
}
