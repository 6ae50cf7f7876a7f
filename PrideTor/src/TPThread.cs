using System;

namespace PrideTor
{
    /// <summary>
    /// A conversation (message thread) as the threads API lists it: the subject, when its last reply
    /// came and whether it has replies the user has not seen.
    /// </summary>
    public class TPThread
    {
        public int ThreadID { get; set; }
        public string Subject { get; set; }
        public DateTime LastReplyDate { get; set; }
        public bool IsNew { get; set; }
    }
}
