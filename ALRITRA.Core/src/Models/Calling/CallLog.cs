/*
 * Plain data holders for calls between two users. CallLog carries who called whom, the case and
 * optional thread, timing, status, recording and transcript details, and acceptance flags for each
 * leg. CallLogRecordingInfo carries only the recording identifier and its duration. The nullable
 * fields stay null until the matching step has a value, such as EndTime or TranscriptCreatedDate.
 */
using System;

namespace ALRITRA.Core.Models.Calling
{
    public class CallLog
    {
        public int ItemID { get; set; }
        public string SessionSid { get; set; }
        public int UserID { get; set; }
        public int ToUserID { get; set; }
        public int CaseID { get; set; }
        public int Duration { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public string RecordingSid { get; set; }
        public int? RecordingDuration { get; set; }
        public string Status { get; set; }
        public int? ThreadID { get; set; }

        /// <summary>
        /// Both user-name fields start as empty strings rather than null, so reading them never
        /// gives null unless a caller sets null.
        /// </summary>
        public string FromUserName { get; set; } = string.Empty;

        public string ToUserName { get; set; } = string.Empty;

        public string ToName { get; set; }

        public string Subject { get; set; }

        public string TranscriptText { get; set; }

        public DateTime? TranscriptCreatedDate { get; set; }

        public DateTime? RecordingDownloadedOn { get; set; }

        public string TranscriptJSON { get; set; }
        public bool IsFirstLegAccepted { get; set; }
        public bool IsSecondLegAccepted { get; set; }
        public decimal? RecordingCost { get; set; }
        public DateTime? DateRecordingCostUpdated { get; set; }
        public int RecordingRetryCount { get; set; }
        public string TranscriptProvider { get; set; }
        public DateTime? RecordingDeletedWhen { get; set; }
        public bool FlipTranscript { get; set; }
    }

    /// <summary>
    /// Holds only the recording pair from CallLog, for code that needs just RecordingSid and
    /// RecordingDuration without the rest of the row.
    /// </summary>
    public class CallLogRecordingInfo
    {
        public string RecordingSid { get; set; }
        public int? RecordingDuration { get; set; }
    }
}
