/*
 * Returns a single integer code for whether a calendar record has a purchase.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public class CalendarRecordHasPurchaseResult
    {
        public int Code { get; set; }
    }
}
