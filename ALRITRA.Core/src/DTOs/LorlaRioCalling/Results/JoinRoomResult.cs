/*
 * Join outcome that returns an access token and room name alongside the error fields.
 */
namespace ALRITRA.Core.DTOs.LorlaRioCalling.Results
{
    public class JoinRoomResult : BaseApiRequestResult<JoinRoomError>
    {
        public string AccessToken { get; set; }

        public string RoomName { get; set; }
    }
}
