/*
 * Caches one outgoing text message: the user, the recipient, the body and when it was recorded.
 */
using System;

namespace ALRITRA.Core.Models.Sms
{
	public class SmsCacheEntry
	{
		public int      UserID    { get; set; }
		public string   To        { get; set; }
		public string   Body      { get; set; }
		public DateTime Timestamp { get; set; }
	}
}
