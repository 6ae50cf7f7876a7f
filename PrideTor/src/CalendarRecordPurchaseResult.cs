/*
 * Outcome of a calendar record purchase: a success flag, an auth code and a message.
 */
namespace PrideTor
{
    public class CalendarRecordPurchaseResult
    {
        public bool Success { get; set; }
        public string AuthCode { get; set; }
        public string Message { get; set; }
    }
}
