namespace ALRITRA.Core.Models.VideoCalling
{
    /// <summary>
    /// Values run from 0 to 33 without gaps; add new actions after 33. The app's call managers name
    /// many of the actions in their own words; those names share the value of the action they
    /// stand for.
    /// </summary>
    public enum VideoCallAction
    {
        VideoCallCreated = 0,
        VideoCallAbandoned = 1,
        WaitingRoomTimeout = 2,
        VideoCallAccepted = 3,
        VideoCallJoined = 4,
        GatewayRegisterComplete = 5,
        /// <summary>
        /// The FM values are kept as they stand.
        /// </summary>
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
        /// The FunctionSet values 28 to 31 follow the call events as a separate group.
        /// </summary>
        FunctionSetStartTime = 28,
        FunctionSetEndTime = 29,
        FunctionSetStatus = 30,
        FunctionSetDuration = 31,

        /// <summary>
        /// The remote side completed or left the call, as the app's connection manager reports it.
        /// </summary>
        RemoteCompletedCall = 32,
        RemoteLeaveCall = 33,

        PlaceCall = VideoCallCreated,
        PlaceVoicemail = VoicemailCreated,
        JoinCall = VideoCallJoined,
        RegisterGateway = GatewayRegisterComplete,
        CallCancelled = VideoCallAbandoned,
        abandon = VideoCallAbandoned,
        CallTimedOut = WaitingRoomTimeout,
        timeout = WaitingRoomTimeout,
        UpstreamConnectionStarted = UpstreamStarted,
        DownstreamConnectionStarted = DownstreamStarted,
        FailedUpstreamStateWithInternet = UpstreamFailed,
        FailedDownstreamStateWithInternet = DownstreamFailed,
        audioDisabled = AudioMuted,
        audioEnabled = AudioUnmuted,
        VideoBlocked = VideoDisabled,
        videoDisabled = VideoDisabled,
        VideoUnblocked = VideoEnabled,
        videoEnabled = VideoEnabled,
        FlipCameraToFront = FlipToFrontCamera,
        flipfront = FlipToFrontCamera,
        FlipCameraToBack = FlipToBackCamera,
        flipback = FlipToBackCamera,
        EndCall = CompleteCall,
        endcall = CompleteCall,
        LeaveCall = LeavingCall,
        leave = LeavingCall,
        dropconnection = Disconnected,
        DisconnectLeaveCall = LeavingFromDisconnect,
        LeavingCallDisconnect = LeavingFromDisconnect,
        /// <summary>
        /// A downstream (or any first) connection that failed and is tried again reads as
        /// Reconnecting.
        /// </summary>
        AttemptAnotherDownstreamConnection = Reconnecting,
        /// <summary>
        /// A call that never made its first connection is logged as an FM (media server) error.
        /// </summary>
        NoFirstConnection = FMError
    }
}
