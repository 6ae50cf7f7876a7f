/*
 * Holds when a user last created a thread, a reply and a journal entry, each as a nullable time.
 */
using System;

namespace ALRITRA.Core.Models.UserAccount
{
    public class UserLastPostTimes
    {
        public int UserID { get; set; }
        public DateTime? LastThreadCreatedWhen { get; set; }
        public DateTime? LastReplyCreatedWhen { get; set; }
        public DateTime? LastJournalCreatedWhen { get; set; }        
    }
}
