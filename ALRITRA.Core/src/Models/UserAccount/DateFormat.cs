/*
 * Lookup row that pairs a date format ID and name with its short date pattern.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public class DateFormat
    {
        public int ItemID { get; set; }
        public string FormatName { get; set; }
        public string ShortDateFormat { get; set; }
    }
}
