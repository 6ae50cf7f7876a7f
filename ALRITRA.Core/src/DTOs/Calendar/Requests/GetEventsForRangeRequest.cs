/*
 * Asks for events between two tick values sent as strings; both bounds are Required.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using global::System.ComponentModel.DataAnnotations;

    public class GetEventsForRangeRequest
    {
        /// <summary>
        /// The parameters mirror the property names, so this. is required to reach the properties.
        /// </summary>
        public GetEventsForRangeRequest(string StartTimeTicks, string EndTimeTicks)
        {
            this.StartTimeTicks = StartTimeTicks;
            this.EndTimeTicks = EndTimeTicks;
        }

        public GetEventsForRangeRequest()
        {
        }

        [Required]
        public string StartTimeTicks { get; set; }

        [Required]
        public string EndTimeTicks { get; set; }
    }
}
