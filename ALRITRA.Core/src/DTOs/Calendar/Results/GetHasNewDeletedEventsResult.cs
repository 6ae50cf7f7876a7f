/*
 * Single flag reporting whether new deleted events exist.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public class GetHasNewDeletedEventsResult
    {
        public bool HasNewDeletedEvents { get; set; }
    }
}
