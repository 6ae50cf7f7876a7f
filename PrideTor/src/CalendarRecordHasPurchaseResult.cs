/*
 * Holds the single integer code returned by a calendar record purchase check.
 */
namespace PrideTor
{
    public class CalendarRecordHasPurchaseResult
    {
        public int Code { get; set; }        
    }
}
