/*
 * Sets a call item's new status and logs an action. Required cannot fail on these value-type
 * fields, so unset ones arrive as their zero value.
 */
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.DTOs.VideoCalling.Requests
{
    public class UpdateCallRequest
    {
        [Required]
        public int ItemID { get; set; }

        [Required] 
        public CallType CallType { get; set; }

        [Required]
        public VideoCallStatus NewStatus { get; set; }

        [Required]
        public VideoCallAction Action { get; set; }

        public string ActionData { get; set; }
    }
}
