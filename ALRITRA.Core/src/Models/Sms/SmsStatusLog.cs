/*
 * Pairs a message Sid with a status string reported for it.
 */
namespace ALRITRA.Core.Models.Sms
{
	public class SmsStatusLog
	{
		public string Sid { get; set; }
		public string Status { get; set; }
	}
}
