/*
 * Holds a chat thread's ID, creator, subject, creation time and newness, plus a search-origin flag
 * and reply-jump values, as settable properties.
 */
using System;

namespace JaltaRix.Rebrand.Pages.Communication.Messaging
{
    public class ChatPageParams
    {
        public int ThreadID { get; set; }
        public bool ThreadIsNew { get; set; }
        public int? ThreadCreatedByUserID { get; set; }
        public string ThreadSubject { get; set; }
        public DateTime? ThreadCreatedOn { get; set; }
        public bool FromSearchResults { get; set; }
        public int? JumpToReplyPosition { get; set; }
        public int? JumpToReplyItemID { get; set; }

        /// <summary>
        /// Sets only the thread fields, so FromSearchResults and both jump values stay false and
        /// null until assigned.
        /// </summary>
        public ChatPageParams(int threadID, int? userID = null, string threadSubject = null, DateTime? threadCreatedOn = null, bool threadIsNew = false)
        {
            ThreadID = threadID;
            ThreadCreatedByUserID = userID;
            ThreadSubject = threadSubject;
            ThreadCreatedOn = threadCreatedOn;
            ThreadIsNew = threadIsNew;
        }

        /// <summary>
        /// Leaves every property at its default: ThreadID is 0, the flags are false and the rest
        /// are null.
        /// </summary>
        public ChatPageParams() { }
    }
}
