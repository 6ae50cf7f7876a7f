/*
 * Records one invite sent to a user by email or mobile phone, with the send time as an offset.
 */
using System;

namespace ALRITRA.Core.Models.Signup
{
	public class Invite
	{
		public int      ItemID      { get; set; }
		public int      UserID      { get; set; }
		public string   Email       { get; set; }
		public string   MobilePhone { get; set; }
		public DateTimeOffset   SentWhen    { get; set; }
	}
}
