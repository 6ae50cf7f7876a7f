/*
 * Carries the EventID back after editing a series.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public class EditSeriesResult
    {
        public int EventID { get; set; }
    }
}
