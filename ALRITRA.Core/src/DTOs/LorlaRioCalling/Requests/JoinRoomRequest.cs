/*
 * Holds the single required item ID a client sends to join a video call room.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.LorlaRioCalling.Requests
{
    public class JoinRoomRequest
    {
        [Required]
        public int JoinVideoCallItemID { get; set; }
    }
}
