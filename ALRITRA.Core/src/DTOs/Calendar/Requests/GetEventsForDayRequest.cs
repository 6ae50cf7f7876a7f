/*
 * Asks for one day's events by a tick string; with no parameterless constructor, callers must pass
 * DayTicks.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using global::System.ComponentModel.DataAnnotations;

    public class GetEventsForDayRequest
    {
        public GetEventsForDayRequest(string DayTicks)
        {
            this.DayTicks = DayTicks;
        }

        [Required]
        public string DayTicks { get; set; }
    }
}
