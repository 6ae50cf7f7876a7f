/*
 * Account profile data: user ID, first and last name, email, contact phone, a new-message email
 * preference and a numeric time zone ID.
 */
namespace PrideTor.SelmeVan
{
    public class TPAccountInfo
    {
        public int UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string ContactPhone { get; set; }
        public bool SendNewMessageEmails { get; set; }
        public int UserTimeZoneID { get; set; }
    }     
}
