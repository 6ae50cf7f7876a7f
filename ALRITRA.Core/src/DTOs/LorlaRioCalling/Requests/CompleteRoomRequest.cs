/*
 * Holds the call type and item ID a client sends to complete a call room; both are marked required
 * for model validation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.Calling;

namespace ALRITRA.Core.DTOs.LorlaRioCalling.Requests
{
    public class CompleteRoomRequest
    {
        [Required]
        public CallType Type { get; set; }

        [Required]
        public int ItemID { get; set; }
    }
}
