/*
 * Request to create a calendar event, optionally recurring; times travel as tick strings rather
 * than DateTime values.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using System.ComponentModel.DataAnnotations;

    public class CreateEventRequest
    {
        /// <summary>
        /// Parameter order differs from property order: Notes comes second, before the times, and
        /// IsAllDay last, so positional callers must follow it.
        /// </summary>
        public CreateEventRequest(string Subject, string Notes, string StartTimeTicks, 
            string EndTimeTicks, string RRule, string CreatedInTimeZone, string DTStartTicks, 
            string UntilTicks, string Color, bool IsAllDay)
        {
            // The this. prefix is needed because each parameter has its property's name; without
            // it the parameter would be assigned to itself.
            this.Subject = Subject;
            this.Notes = Notes;
            this.StartTimeTicks = StartTimeTicks;
            this.EndTimeTicks = EndTimeTicks;
            this.RRule = RRule;
            this.CreatedInTimeZone = CreatedInTimeZone;
            this.DTStartTicks = DTStartTicks;
            this.UntilTicks = UntilTicks;
            this.Color = Color;
            this.IsAllDay = IsAllDay;
        }

        public CreateEventRequest()
        {

        }

        [Required]
        public string Subject { get; set; }

        [Required]
        public string StartTimeTicks { get; set; }

        [Required]
        public string EndTimeTicks { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// RRule and the other recurrence fields are optional here, unlike EditSeriesRequest, where
        /// all of them are Required.
        /// </summary>
        public string RRule { get; set; }

        public string CreatedInTimeZone { get; set; }

        public string DTStartTicks { get; set; }

        public string UntilTicks { get; set; }

        public string Color { get; set; }

        public bool IsAllDay { get; set; }
    }
}
