/*
 * Holds the shared state of one call, built from VideoCallParameters, and answers questions about
 * its life. The constructor copies the type, role and thread from the parameters, picks the
 * starting status, creates new local state, media, connection and settings records, and gives the
 * call a new CallGuid. IsNew, IsOngoing, IsComplete and CanEndCall read only LocalStateInfo's
 * Started and Ended flags. HasCompletedStatus and HasDisconnectedStatus read only Status, and
 * nothing here keeps the flags and Status in step.
 */
using System;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;

namespace JaltaRix.VideoCalling
{
    /// <summary>
    /// The state of one call that every platform's call shares: its type, IDs, status, and the
    /// local state, media, connection and settings records. A platform's call derives from it and
    /// adds the client, layout and room managers and the media steps.
    /// </summary>
    public class TPVideoCall
    {
        public bool IsCallCreator { get; set; }
        public int ItemID { get; set; }
        public string RegistrationToken { get; set; }
        public VideoCallStatus Status { get; set; }
        public int? ThreadID { get; set; }
        public CallType Type { get; set; }

        public TPVideoCallLocalStateInfo LocalStateInfo { get; set; }
        public TPVideoCallLocalMediaInfo LocalMediaInfo { get; set; }
        public TPVideoCallLocalConnectionInfo LocalConnectionInfo { get; set; }
        public MidCallSettings CallSettings { get; set; }

        public string RoomName { get; set; }
        public Guid CallGuid { get; set; }

        public IVideoCallClient Client { get; protected set; }
        public IVideoCallLayoutManager LayoutManager { get; protected set; }
        public IVideoCallRoomManager RoomManager { get; protected set; }

        public TPVideoCall(VideoCallParameters callParams)
        {
            Type = callParams.CallType;
            IsCallCreator = callParams.IsCallCreator;
            ThreadID = callParams.ThreadID;

            // Only a receiver takes the existing call ID; a creator gets it when the room is created.
            if (!callParams.IsCallCreator && callParams.VideoCallID.HasValue)
            {
                // For a creator, or a receiver with no ID, ItemID stays at the int default of 0.
                ItemID = callParams.VideoCallID.Value;
            }

            // VideoCallManager reads None as a call nobody has joined or left yet.
            Status = VideoCallStatus.None;
            // Only this call type starts as Connecting instead of None.
            if (callParams.CallType == CallType.DraneVelVideoCall)
            {
                Status = VideoCallStatus.Connecting;
            }

            // Each call gets its own new records, so no state from an earlier call carries over.
            LocalStateInfo = new TPVideoCallLocalStateInfo();
            LocalMediaInfo = new TPVideoCallLocalMediaInfo();
            LocalConnectionInfo = new TPVideoCallLocalConnectionInfo();
            CallSettings = new MidCallSettings();

            // Two calls still differ by this Guid even while both have ItemID 0.
            CallGuid = Guid.NewGuid();
        }

        /// <summary>
        /// These three checks cover three of the four flag combinations; Ended without Started
        /// makes all three return false.
        /// </summary>
        public bool IsNew()
        {
            return !LocalStateInfo.Started && !LocalStateInfo.Ended;
        }

        public bool IsOngoing()
        {
            return LocalStateInfo.Started && !LocalStateInfo.Ended;
        }

        public bool IsComplete()
        {
            return LocalStateInfo.Started && LocalStateInfo.Ended;
        }

        public bool HasCompletedStatus()
        {
            return Status == VideoCallStatus.VideoCallCompletedByCreator ||
                Status == VideoCallStatus.VideoCallCompletedByReceiver ||
                Status == VideoCallStatus.VideoCallDisconnectedByCreator ||
                Status == VideoCallStatus.VideoCallDisconnectedByReceiver ||
                Status == VideoCallStatus.VideoCallMidCallReconnectExpired ||
                Status == VideoCallStatus.AbortedDueToPCConnectionFailed ||
                Status == VideoCallStatus.CoParentRejected;
        }

        /// <summary>
        /// Both disconnected-by statuses also appear in HasCompletedStatus, so a call with either
        /// one returns true from both checks.
        /// </summary>
        public bool HasDisconnectedStatus()
        {
            return Status == VideoCallStatus.VideoCallDisconnectedByCreator ||
                Status == VideoCallStatus.VideoCallDisconnectedByReceiver ||
                Status == VideoCallStatus.VideoCallFailed ||
                Status == VideoCallStatus.VideoCallDisconnected ||
                Status == VideoCallStatus.VideoCallReconnecting;
        }

        public bool CanEndCall()
        {
            // Only Ended matters here, so a call that never started can still be ended.
            return !LocalStateInfo.Ended;
        }

        public void SetStatus(VideoCallStatus newStatus)
        {
            // A new value replaces Status without any check on which status changes are allowed.
            if (Status != newStatus)
            {
                Status = newStatus;
            }
        }
    }
}
