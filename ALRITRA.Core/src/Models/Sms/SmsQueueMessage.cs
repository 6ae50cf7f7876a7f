/*
 * Queue payload for sending one typed text message to a recipient for a user.
 */
namespace ALRITRA.Core.Models.Sms
{
	public class SmsQueueMessage
	{
		public int UserID { get; set; }
		public string To { get; set; }
		public string Body { get; set; }
		public string SmsType {get; set;}
	}
}
