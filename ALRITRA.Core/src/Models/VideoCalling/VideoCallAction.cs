/*
 * Actions logged over a video call's life, from creation and media setup through in-call controls
 * and reconnects to leaving or ending, with explicit values from 0 to 31. Lower-case aliases at
 * the end reuse those values instead of adding new ones.
 */
namespace ALRITRA.Core.Models.VideoCalling
{
    public enum VideoCallAction
    {
        VideoCallCreated = 0,
        VideoCallAbandoned = 1,
        WaitingRoomTimeout = 2,
        VideoCallAccepted = 3,
        VideoCallJoined = 4,
        GatewayRegisterComplete = 5,
        FMAbandoned = 6,
        FMTimeout = 7,
        FMError = 8,
        UpstreamStarted = 9,
        DownstreamStarted = 10,
        AudioMuted = 11,
        AudioUnmuted = 12,
        VideoDisabled = 13,
        VideoEnabled = 14,
        FlipToFrontCamera = 15,
        FlipToBackCamera = 16,
        CompleteCall = 17,
        LeavingCall = 18,
        Disconnected = 19,
        VoicemailCreated = 20,
        CallStatusUpdated = 21,
        WebhookEvent = 22,
        DownstreamFailed = 23,
        UpstreamFailed = 24,
        CoparentReconnected = 25,
        Reconnecting = 26,
        LeavingFromDisconnect = 27,

        /// <summary>
        /// Entries 28 to 31 name a start time, end time, status or duration being set, not a user
        /// or connection action.
        /// </summary>
        FunctionSetStartTime = 28,
        FunctionSetEndTime = 29,
        FunctionSetStatus = 30,
        FunctionSetDuration = 31,

        // The app's call manager names some of the actions in its own words; those names share
        // the value of the action they stand for.
        abandon = VideoCallAbandoned,
        /// <summary>
        /// Because aliases share values, turning a number back into a name with ToString may give
        /// either spelling, so compare values rather than names.
        /// </summary>
        timeout = WaitingRoomTimeout,
        audioDisabled = AudioMuted,
        audioEnabled = AudioUnmuted,
        videoDisabled = VideoDisabled,
        videoEnabled = VideoEnabled,
        flipfront = FlipToFrontCamera,
        flipback = FlipToBackCamera,
        endcall = CompleteCall,
        leave = LeavingCall,
        dropconnection = Disconnected
    }
}
