/*
 * Cache entry holding a user's status while SMS MFA is being enabled and confirmed, with its
 * timestamp.
 */
using System;

namespace ALRITRA.Core.Models.UserAccount
{
	public class ConfirmEnableMfaSmsCacheEntry
	{
		public int      UserID    { get; set; }
		public string   Status    { get; set; }
		public DateTime Timestamp { get; set; }
	}
}
