/*
 * Returns the ID of the created event as EventID.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public class CreateEventResult
    {
        public int EventID { get; set; }
    }
}
