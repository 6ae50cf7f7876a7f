/*
 * Holds a user's name and email, the new-message email and email suppression flags, and whether
 * calls from a matched user are allowed.
 */
namespace ALRITRA.Core.Models.UserAccount
{
	public class OtherUserInfo
	{
		public int    UserID                { get; set; }
		public string UserName              { get; set; }
		public string Email                 { get; set; }
		public bool   SendNewMessageEmails  { get; set; }
        public bool   SuppressEmail         { get; set; }
        public bool   AllowCallsFromMatchedUser { get; set; }
    }
}
