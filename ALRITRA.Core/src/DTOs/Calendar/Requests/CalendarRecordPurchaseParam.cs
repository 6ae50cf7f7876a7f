/*
 * Card details for a calendar purchase; expiry month and year are strings, so leading zeros such
 * as "07" survive.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    public class CalendarRecordPurchaseParam
    {
        public int UserID { get; set; }

        public string CardNumber { get; set; }

        public string ExpMonth { get; set; }

        public string ExpYear { get; set; }

        public string CvvCode { get; set; }
    }
}
