using SqlKata;
using System;
using ALRITRA.Core.Extensions;

namespace ALRITRA.Core.Models.VideoCalling
{
    /// <summary>
    /// One row per call or voicemail recording channel, keyed by Channel.
    /// </summary>
    public class VideoCallRecording
    {
        public const string TableName = "TPVideoCallRecording";
        public int ItemID { get; set; }
        /// <summary>
        /// The ID of the VideoCallID record this recording is associated with
        /// If this is a voicemail then VideoVoicemailID will be set
        /// </summary>
        public int? VideoCallID { get; set; }
        /// <summary>
        /// Set instead of VideoCallID when the recording belongs to a voicemail.
        /// </summary>
        public int? VideoVoicemailID { get; set; }

        public DateTime CreatedWhen { get; set; }

        /// <summary>
        /// The channel ID of the call whose recordings these are. 
        /// The VideoCallID/VideoVoicemailID should also match for the same call
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// 0 = Not attempted
        /// 1 = Queued as concatenation task
        /// 2 = Mux Is Complete, which may be successful, or not, we'll know by the result of VideoBlobName
        /// </summary>
        public VideoCallRecordingMuxStatus MuxStatus { get; set; }

        /// <summary>
        /// Just number of times we've attempted to mux
        /// We attempt a number of times when the files are not ready (e.g. if one went to S3 but the other didn't, it
        /// trigger twice, and we should mux after the second trigger)
        /// </summary>
        public int MuxTryCount { get; set; }

        /// <summary>
        /// Null or empty after a mux completes means the mux did not produce a video, as MuxStatus
        /// describes.
        /// </summary>
        public string VideoBlobName { get; set; }
        public string AudioBlobName { get; set; }

        // flags to avoid contaminating between Twilio and LR Video together
        public bool IsLorlaRio { get; set; }

        public DateTime? TranscriptCreatedDate { get; set; }

        /// <summary>
        /// Number of files uploaded to S3 for the given channel, required to merge raw files together
        /// </summary>
        public int? AudioMkaCount { get; set; }

        /// <summary>
        /// MuxStartedWhen, MuxEndedWhen and MuxDuration record timing of the last mux attempt and
        /// stay null before one.
        /// </summary>
        public DateTime? MuxStartedWhen { get; set; }

        public DateTime? MuxEndedWhen { get; set; }

        public int? MuxDuration { get; set; }

        public DateTime? RawFilesSavedWhen { get; set; }

        /// <summary>
        /// ForceMux and MuxRawFiles are flags read by the mux process.
        /// </summary>
        public bool ForceMux { get; set; }

        public bool MuxRawFiles { get; set; }


        public VideoCallRecording()
        {

        }
    }
}
