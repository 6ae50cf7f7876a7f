using System.Collections.ObjectModel;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;
using ALRITRA.Core.ThirdParty.Rev;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.ViewModels.Communication.VideoCalling
{
    /// <summary>
    /// State of the details screen of one video call or video voicemail: the item, its recording,
    /// its transcript and the playback address fetched for the recording.
    /// </summary>
    public class VideoCallingDetailsPageViewModel : BaseViewModel
    {
        public int ItemId { get; set; }

        /// <summary>
        /// VideoCall or Voicemail; it decides which requests load the screen.
        /// </summary>
        public CallType Type { get; set; }

        private VideoCall _videoCall;
        public VideoCall VideoCall { get => _videoCall; set => SetProperty(ref _videoCall, value); }

        private VideoVoicemail _videoVoicemail;
        public VideoVoicemail VideoVoicemail { get => _videoVoicemail; set => SetProperty(ref _videoVoicemail, value); }

        private VideoCallRecording _recording;
        public VideoCallRecording Recording { get => _recording; set => SetProperty(ref _recording, value); }

        private ObservableCollection<Segment> _transcript;
        public ObservableCollection<Segment> Transcript { get => _transcript; set => SetProperty(ref _transcript, value); }

        private string _videoBlobUrl;
        public string VideoBlobUrl { get => _videoBlobUrl; set => SetProperty(ref _videoBlobUrl, value); }

        /// <summary>
        /// The recording's channel names it for the playback address; a voicemail also carries it.
        /// </summary>
        public string Channel => Recording?.Channel ?? VideoVoicemail?.Channel;

        /// <summary>
        /// The message thread the item belongs to; only a voicemail carries one.
        /// </summary>
        public int? ThreadId => VideoVoicemail?.ThreadID;

        public VideoCallStatus? CallStatus => Type == CallType.Voicemail ? VideoVoicemail?.Status : VideoCall?.Status;

        public bool HasRecording => Recording != null;

        /// <summary>
        /// The recording's files have been joined into the one video that plays.
        /// </summary>
        public bool HasProcessedRecording => Recording?.MuxStatus == VideoCallRecordingMuxStatus.Complete;

        public bool HasTranscript => Transcript != null;

        public bool HasProcessedTranscript => Recording?.TranscriptCreatedDate != null;
    }
}
