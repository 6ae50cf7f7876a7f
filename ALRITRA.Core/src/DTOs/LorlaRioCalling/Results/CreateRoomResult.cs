/*
 * Room-creation outcome that adds the new item ID, room name and access token to the error fields.
 */
namespace ALRITRA.Core.DTOs.LorlaRioCalling.Results
{
    public class CreateRoomResult : BaseApiRequestResult<CreateRoomError>
    {
        public int ItemID { get; set; }
        public string AccessToken { get; set; }
        public string RoomName { get; set; }
    }
}
