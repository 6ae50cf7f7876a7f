/*
 * Carries the EventID back after editing an occurrence.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public class EditOccurenceResult
    {
        public int EventID { get; set; }
    }
}
