/*
 * Carries the EventID back after an edit.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public class EditEventResult
    {
        public int EventID { get; set; }
    }
}
