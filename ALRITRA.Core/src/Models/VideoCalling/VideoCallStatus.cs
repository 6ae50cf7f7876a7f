/*
 * States a video call moves through: the waiting room, acceptance or rejection, mid-call and
 * reconnects, and an end reached by either side, by an empty balance, by a webhook or by failure.
 * Values 0 to 14 are those states; 15 to 67 are further names the app compares, each with its own
 * value, so none of them equals another. Every value is explicit, so a new member needs the next
 * free number, 68.
 */
namespace ALRITRA.Core.Models.VideoCalling
{
    public enum VideoCallStatus
    {
        /// <summary>
        /// 0 to 2 cover a call still in the waiting room or ending there.
        /// </summary>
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
        /// <summary>
        /// Marks a call ended by an empty balance rather than by either party.
        /// </summary>
        BalanceEmptyCompleted = 10,
        Failed = 11,
        WebhookCompleted = 12,
        Reconnecting = 13,
        Connecting = 14,

        /// <summary>
        /// The app's pages and call managers compare the names below, which the states above do not
        /// carry; each has a value of its own, since the pages tell them apart in one switch.
        /// </summary>
        None = 15,
        Initiated = 16,
        Ringing = 17,
        Awaiting = 18,
        VoicemailMode = 19,
        Accepted = 20,
        Ongoing = 21,
        InCall = 22,
        InProgress = 23,
        VideoCallStarted = 24,
        VideoCallReconnecting = 25,
        /// <summary>
        /// Abandoned, Abandonned and AbandonedWaitingRoom are distinct values, 26 to 28, so a check
        /// for one matches neither of the others.
        /// </summary>
        Abandoned = 26,
        Abandonned = 27,
        AbandonedWaitingRoom = 28,
        /// <summary>
        /// Timeout, TimeOut and TimedOut are likewise three values, 29 to 31, none equal to
        /// WaitingRoomTimedOut (2).
        /// </summary>
        Timeout = 29,
        TimeOut = 30,
        TimedOut = 31,
        /// <summary>
        /// Differs from CoparentRejected (4) only in letter case and is a separate value, 32.
        /// </summary>
        CoParentRejected = 32,
        Rejected = 33,
        Declined = 34,
        Cancelled = 35,
        Ignored = 36,
        RemoteIgnored = 37,
        Missed = 38,
        Busy = 39,
        No_Answer = 40,
        Completed = 41,
        CompletedFromInitiator = 42,
        CompletedFromReceiver = 43,
        CompletedFromBoth = 44,
        VideoCallCompletedByCreator = 45,
        VideoCallCompletedByReceiver = 46,
        Ended = 47,
        RemoteCompleted = 48,
        InitiatorDisconnected = 49,
        VideoCallDisconnectedByCreator = 50,
        VideoCallDisconnectedByReceiver = 51,
        /// <summary>
        /// Separate from CreatorDisconnected (6) and CoparentDisconnected (7); a check for one does
        /// not match the others.
        /// </summary>
        Disconnected = 52,
        VideoCallDisconnected = 53,
        Dropped = 54,
        ReceiverLostInternet = 55,
        InitiatorLostInternet = 56,
        VideoCallMidCallReconnectExpired = 57,
        AbortedDueToPCConnectionFailed = 58,
        RemoteLeftCreatorLeftChannel = 59,
        CreatorLeftRemoteLeftChannel = 60,
        Error = 61,
        VideoCallFailed = 62,
        Initialized = 63,
        Processing = 64,
        NotFound = 65,
        NoActionTaken = 66,
        /// <summary>
        /// Unknown is 67, not 0; default(VideoCallStatus) is WaitingRoom.
        /// </summary>
        Unknown = 67
    }
}
