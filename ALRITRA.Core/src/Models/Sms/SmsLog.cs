/*
 * Logs one text message event: the user, the message Sid, the recipient, the body, a status
 * string, the event time and a message type.
 */
using System;

namespace ALRITRA.Core.Models.Sms
{
    public class SmsLog
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public string Sid { get; set; }
        public string To { get; set; }
        public string Body { get; set; }
        public string Status { get; set; }
        public DateTime EventTime { get; set; }
        public string MessageType { get; set; }
    }
}
