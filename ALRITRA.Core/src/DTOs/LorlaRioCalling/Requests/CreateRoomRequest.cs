/*
 * Holds the input for creating a call room: a required call type and an optional thread ID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.Calling;

namespace ALRITRA.Core.DTOs.LorlaRioCalling.Requests
{
    public class CreateRoomRequest
    {
        /// <summary>
        /// Nullable, so a room request may come with no thread; a missing value binds as null.
        /// </summary>
        public int? ThreadID { get; set; }

        [Required]
        public CallType Type { get; set; }
    }
}
