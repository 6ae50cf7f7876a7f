/*
 * Request to edit one occurrence of an event, picked by ItemId together with
 * OccurenceDateTimeTicks.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using System.ComponentModel.DataAnnotations;

    public class EditOccurenceRequest
    {
        public EditOccurenceRequest()
        {
        }

        public EditOccurenceRequest(int ItemId, string OccurenceDateTimeTicks, string Notes, string StartTimeTicks, string EndTimeTicks, string Color)
        {
            this.ItemId = ItemId;
            this.OccurenceDateTimeTicks = OccurenceDateTimeTicks;
            this.Notes = Notes;
            this.StartTimeTicks = StartTimeTicks;
            this.EndTimeTicks = EndTimeTicks;
            this.Color = Color;
        }

        [Required]
        public int ItemId { get; set; }

        /// <summary>
        /// Required alongside ItemId; like the start and end, this tick value travels as a string.
        /// </summary>
        [Required]
        public string OccurenceDateTimeTicks { get; set; }

        /// <summary>
        /// This type has no Subject property, so unlike EditEventRequest it cannot carry a subject
        /// change.
        /// </summary>
        public string Notes { get; set; }

        [Required]
        public string StartTimeTicks { get; set; }

        [Required]
        public string EndTimeTicks { get; set; }

        public string Color { get; set; }
    }
}
