/*
 * Collects the hooks a video call uses to reach its UI as settable delegate properties, covering
 * error reporting, waiting-room outcomes, stream start and failure, timer text, channel messages
 * and mute or video-blocked state. It also keeps the page and container it was built with.
 * Delegates typed Func<Task> can be awaited by whoever raises them, while the Action ones cannot.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Controls.Custom;
using JaltaRix.Interfaces.VideoCalling;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Models.VideoCalling;

namespace JaltaRix.Managers.Communication
{
    public class CallUIManager
    {
        VideoCallContainer _container;
        IVideoCallUIManager _videoCallingUIPage;
        
        public Action<CreateVideoCallError, string> OnCreateVideoCallError { get; set; }
        public Action<CreateVoicemailError> OnCreateVoicemailError { get; set; }
        /// <summary>
        /// Returns a Task so the raiser can await the UI's handling of a join failure.
        /// </summary>
        public Func<JoinVideoCallError, Task> OnJoinVideoCallError { get; set; }
        public Action<Exception> OnRegistrationFailed { get; set; }
        public Action SetWaitingRoomStarted { get; set; }
        public Func<Task> OnWaitingRoomTimedOut { get; set; }
        public Func<Task> OnWaitingRoomDeclined { get; set; }
        public Action OnCallBalanceWarning { get; set; }
        public Action OnUpstreamStarted { get; set; }
        public Action<string> OnCallLengthTimerUpdate { get; set; }
        public Action<VideoCallActionMessage> OnChannelMessage { get; set; }
        public Func<Task> OnCompleteCall { get; set; }
        public Action<bool> SetLocalVideoBlocked { get; set; }
        public Action<bool> SetRemoteVideoBlocked { get; set; }
        public Action<bool> SetAudioMutedButtonState { get; set; }
        public Action OnUpstreamFailed { get; set; }
        public Action OnDownstreamFailed { get; set; }

        /// <summary>
        /// Both references are stored as given, without null checks.
        /// </summary>
        public CallUIManager(IVideoCallUIManager videoCallingUIPage, VideoCallContainer container)
        {
            _videoCallingUIPage = videoCallingUIPage;
            _container = container;
        }
    }
}
