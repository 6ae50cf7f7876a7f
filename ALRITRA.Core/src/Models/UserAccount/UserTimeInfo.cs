/*
 * Gathers a user's time zone and date format settings, including the short date pattern and a time
 * zone name for Moment.js.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public class UserTimeInfo
    {
        public int UserID { get; set; }
        public int TimeZoneID { get; set; }
        public string TimeZoneIdentifier { get; set; }
        public int DateFormatID { get; set; }
        public string FormatName { get; set; }
        public string ShortDateFormat { get; set; }
        public string TimeZoneNameForMomentJs { get; set; }
    }
}
