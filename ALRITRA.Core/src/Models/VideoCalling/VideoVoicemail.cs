using SqlKata;
using System;

namespace ALRITRA.Core.Models.VideoCalling
{
    /// <summary>
    /// A video voicemail left by UserID for ToUserID on a case, written to TableName.
    /// </summary>
    public class VideoVoicemail
    {
        public const string TableName = "TPVideoVoicemail";

        /// <summary>
        /// The ID of the record in the database
        /// </summary>
        [Ignore]
        public int ItemID { get; set; }

        /// <summary>
        /// This is the user who is recording the voicemail
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// For now we are only sending a voicemail record if it was for an active case, so no notVoicemail to someone sent on a free thread
        /// </summary>
        public int CaseID { get; set; }

        /// <summary>
        /// Required for now for voicemail hyperlink to function
        /// </summary>
        public int ToUserID { get; set; }

        /// <summary>
        /// When the voicemail was created 
        /// </summary>
        public DateTimeOffset CreatedWhen { get; set; }

        /// <summary>
        /// This will be set to Ended when the call is done
        /// </summary>
        public VideoCallStatus Status { get; set; }

        /// <summary>
        /// Store the Twilio channel here 
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// Both stay null until the recording starts and ends.
        /// </summary>
        public DateTimeOffset? StartTime { get; set; }
        public DateTimeOffset? EndTime { get; set; }

        /// <summary>
        /// When it was viewed (if by a recipient) <- how?
        /// </summary>
        public DateTimeOffset? ViewedWhen { get; set; }

        /// <summary>
        /// Duration of the chat in seconds, is this the combined length?
        /// </summary>
        public int? Duration { get; set; }

        /// <summary>
        /// Whether to add threads
        /// </summary>
        public int? ThreadID { get; set; }

        /// <summary>
        /// Keep track of the videocall itemID, so we can link back to the call the voicemail was for 
        /// </summary>
        public int? VideoCallID { get; set; }
        /// <summary>
        /// Transcript kept as raw JSON text.
        /// </summary>
        public string TranscriptJson { get; set; }

        /// <summary>
        /// Marks the video provider for this voicemail, matching the flag on VideoCallRecording.
        /// </summary>
        public bool IsLorlaRio { get; set; }

        public VideoVoicemail()
        {
        }
    }
}
