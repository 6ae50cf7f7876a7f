using System;

namespace ALRITRA.Core.Models.Journal
{
    /// <summary>
    /// One journal entry of a user. AttachmentCount is the number of files attached to it.
    /// </summary>
    public class JournalEntry
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int CaseID { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public DateTime CreatedWhen { get; set; }
        public bool Deleted { get; set; }
        public int AttachmentCount { get; set; }
    }
}
