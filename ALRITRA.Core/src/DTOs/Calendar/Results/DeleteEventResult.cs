/*
 * Carries one ItemId back from a delete.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public class DeleteEventResult
    {
        public int ItemId { get; set; }
    }
}
