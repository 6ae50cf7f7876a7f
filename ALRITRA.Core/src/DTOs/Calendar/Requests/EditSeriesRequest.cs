/*
 * Request to edit a whole recurring series: the fields of CreateEventRequest plus ItemID, without
 * IsAllDay.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using global::System.ComponentModel.DataAnnotations;

    public class EditSeriesRequest
    {
        public EditSeriesRequest()
        {
        }

        /// <summary>
        /// Positional order is ItemID, Subject, Notes, the two times, the four recurrence fields,
        /// then Color; Notes precedes the times though it is declared last.
        /// </summary>
        public EditSeriesRequest(int ItemID, string Subject, string Notes, string StartTimeTicks, string EndTimeTicks,
            string RRule, string CreatedInTimeZone, string DTStartTicks, string UntilTicks, string Color)
        {
            this.ItemID = ItemID;
            this.Subject = Subject;
            this.Notes = Notes;
            this.StartTimeTicks = StartTimeTicks;
            this.EndTimeTicks = EndTimeTicks;
            this.RRule = RRule;
            this.CreatedInTimeZone = CreatedInTimeZone;
            this.DTStartTicks = DTStartTicks;
            this.UntilTicks = UntilTicks;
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
        /// RRule, CreatedInTimeZone, DTStartTicks and UntilTicks are all Required here, so
        /// validation fails when any is null or empty, whereas CreateEventRequest leaves them
        /// optional.
        /// </summary>
        [Required]
        public string RRule { get; set; }

        [Required]
        public string CreatedInTimeZone { get; set; }

        [Required]
        public string DTStartTicks { get; set; }

        [Required]
        public string UntilTicks { get; set; }

        /// <summary>
        /// Color and Notes are the only properties without Required.
        /// </summary>
        public string Color { get; set; }

        public string Notes { get; set; }
    }
}
