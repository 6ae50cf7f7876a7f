using SqlKata;
using System;

namespace ALRITRA.Core.Models.VideoCalling
{
    /// <summary>
    /// One video call between the co-parents; UserID is the caller. StartTime and EndTime stay null
    /// until the call connects and ends.
    /// </summary>
    public class VideoCall
    {
        public const string TableName = "TPVideoCall";

        [Ignore]
        public int ItemID { get; set; }

        public int UserID { get; set; }

        public int CaseID { get; set; }

        public int ToUserID { get; set; }

        public DateTimeOffset CreatedWhen { get; set; }

        public VideoCallStatus Status { get; set; }

        public DateTimeOffset? StartTime { get; set; }

        public DateTimeOffset? EndTime { get; set; }
    }
}
