/*
 * Adds two phone-number strings and nullable time zone and date format IDs to AccountInfo.
 */
namespace ALRITRA.Core.Models.UserAccount
{
    public class WebAccountInfo: AccountInfo
    {
        public string PhoneNumber { get; set; }
		public int? TimeZoneID { get; set; }
		public int? DateFormatID { get; set; }
		public string UserMobilePhone { get; set; }
    }
}
