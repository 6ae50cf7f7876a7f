/*
 * Request to edit one event's subject, notes, times and color, with the times sent as tick
 * strings.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using global::System.ComponentModel.DataAnnotations;

    public class EditEventRequest
    {
        public EditEventRequest()
        {
        }

        /// <summary>
        /// Parameters share the property names, hence the this. prefix; Color comes last here
        /// although the property is declared before Notes.
        /// </summary>
        public EditEventRequest(int ItemID, string Subject, string Notes, string StartTimeTicks, string EndTimeTicks, string Color)
        {
            this.ItemID = ItemID;
            this.Subject = Subject;
            this.Notes = Notes;
            this.StartTimeTicks = StartTimeTicks;
            this.EndTimeTicks = EndTimeTicks;
            this.Color = Color;
        }

        [Required]
        public int ItemID { get; set; }

        [Required]
        public string Subject { get; set; }

        [Required]
        public string StartTimeTicks { get; set; }

        [Required]
        public string EndTimeTicks { get; set; }

        /// <summary>
        /// Color and Notes are the only properties without Required, so either may be null.
        /// </summary>
        public string Color { get; set; }

        public string Notes { get; set; }
    }
}
