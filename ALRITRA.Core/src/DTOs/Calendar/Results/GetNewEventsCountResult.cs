/*
 * Carries a single count of new events.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public class GetNewEventsCountResult
    {
        public int Count { get; set; }
    }
}
