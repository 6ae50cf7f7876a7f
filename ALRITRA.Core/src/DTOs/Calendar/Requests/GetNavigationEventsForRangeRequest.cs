/*
 * Same two Required tick strings as GetEventsForRangeRequest, but only the default constructor
 * exists.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using global::System.ComponentModel.DataAnnotations;

    public class GetNavigationEventsForRangeRequest
    {
        [Required]
        public string StartTimeTicks { get; set; }

        [Required]
        public string EndTimeTicks { get; set; }
    }
}
