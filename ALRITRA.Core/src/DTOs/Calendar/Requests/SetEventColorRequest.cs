/*
 * Sets one event's color; Color is a Required string, so null or empty fails validation.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using System.ComponentModel.DataAnnotations;

    using ALRITRA.Core.Models.Calendar;

    public class SetEventColorRequest
    {
        [Required]
        public int ItemId { get; set; }

        [Required]
        public string Color { get; set; }
    }
}
