/*
 * Event log entry holding the user's IP, an action code, the acting user and up to two optional
 * target IDs.
 */
using System;

namespace ALRITRA.Core.Models.Logging
{
    public class EventLog
    {
        public EventLog() { }

        /// <summary>
        /// Both target IDs default to null, so actions without targets can pass only the first
        /// three arguments.
        /// </summary>
        public EventLog(string userIP, EventLogActionID action, int nUserID, int? nTargetAID = null, int? nTargetBID = null)
        {
            UserIP = userIP;
            Action = action;
            UserID = nUserID;
            TargetAID = nTargetAID;
            TargetBID = nTargetBID;
        }

        public string UserIP { get; set; }

        public EventLogActionID Action { get; set; }

        public int UserID { get; set; }

        public int? TargetAID { get; set; }

        public int? TargetBID { get; set; }
    }
}
