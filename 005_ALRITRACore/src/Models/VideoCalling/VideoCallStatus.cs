namespace ALRITRA.Core.Models.VideoCalling
{
    /// <summary>
    /// WaitingRoom is zero, so a new call starts in the waiting room by default.
    /// </summary>
    public enum VideoCallStatus
    {
        WaitingRoom = 0,
        WaitingRoomAbandoned = 1,
        WaitingRoomTimedOut = 2,
        CoparentAccepted = 3,
        CoparentRejected = 4,
        MidCall = 5,
        CreatorDisconnected = 6,
        CoparentDisconnected = 7,
        CreatorCompleted = 8,
        CoparentCompleted = 9,
        BalanceEmptyCompleted = 10,
        Failed = 11,
        WebhookCompleted = 12,
        /// <summary>
        /// Reconnecting and Connecting are 13 and 14, after the completion states, so numeric order
        /// does not follow call order.
        /// </summary>
        Reconnecting = 13,
        Connecting = 14,

        /// <summary>
        /// The app's pages and call managers name the states above in their own words; those names
        /// share the value of the state they stand for. The states from 15 on are the app's own
        /// and have no server number of their own; each has its own value because the pages tell
        /// them apart in one switch.
        /// </summary>
        None = WaitingRoom,
        Initiated = WaitingRoom,
        Abandoned = WaitingRoomAbandoned,
        Abandonned = WaitingRoomAbandoned,
        AbandonedWaitingRoom = WaitingRoomAbandoned,
        Timeout = WaitingRoomTimedOut,
        TimeOut = WaitingRoomTimedOut,
        TimedOut = WaitingRoomTimedOut,
        Accepted = CoparentAccepted,
        CoParentRejected = CoparentRejected,
        Rejected = CoparentRejected,
        Declined = CoparentRejected,
        Ongoing = MidCall,
        InCall = MidCall,
        InProgress = MidCall,
        VideoCallStarted = MidCall,
        InitiatorDisconnected = CreatorDisconnected,
        VideoCallDisconnectedByCreator = CreatorDisconnected,
        VideoCallDisconnectedByReceiver = CoparentDisconnected,
        Completed = CreatorCompleted,
        CompletedFromInitiator = CreatorCompleted,
        VideoCallCompletedByCreator = CreatorCompleted,
        Ended = CoparentCompleted,
        RemoteCompleted = CoparentCompleted,
        CompletedFromReceiver = CoparentCompleted,
        VideoCallCompletedByReceiver = CoparentCompleted,
        Error = Failed,
        VideoCallFailed = Failed,
        VideoCallReconnecting = Reconnecting,

        VoicemailMode = 15,
        Ringing = 16,
        Awaiting = 17,
        Missed = 18,
        Cancelled = 19,
        Ignored = 20,
        RemoteIgnored = 21,
        Busy = 22,
        No_Answer = 23,
        Dropped = 24,
        Disconnected = 25,
        VideoCallDisconnected = 26,
        ReceiverLostInternet = 27,
        InitiatorLostInternet = 28,
        CompletedFromBoth = 29,
        VideoCallMidCallReconnectExpired = 30,
        AbortedDueToPCConnectionFailed = 31,
        RemoteLeftCreatorLeftChannel = 32,
        CreatorLeftRemoteLeftChannel = 33,
        Initialized = 34,
        Processing = 35,
        NotFound = 36,
        NoActionTaken = 37,
        Unknown = 38
    }
}
