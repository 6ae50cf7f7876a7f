/*
 * Logs an action against an item, giving its call type, a VideoCallAction value and a free-form
 * Data string.
 */
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    public class LogActionRequest
    {
        public int ItemID { get; set; }
        public CallType CallType { get; set; }
        public VideoCallAction Action { get; set; }
        public string Data { get; set; }
    }
}
