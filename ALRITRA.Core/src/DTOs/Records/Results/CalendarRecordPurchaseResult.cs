/*
 * Reports a calendar record purchase as a success flag, an authorization code and a message.
 */
namespace ALRITRA.Core.DTOs.Records.Results
{
    public class CalendarRecordPurchaseResult
    {
        public bool Success { get; set; }
        public string AuthCode { get; set; }
        public string Message { get; set; }
    }
}
