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
        Connecting = 14
    }
}
