/*
 * Holds the client-side state of a single video call or voicemail: its identity, role, deadlines,
 * flags and a VideoCallStatus. One constructor builds a call locally from a CallType and the other
 * builds it from VideoCallParameters; both assign a new CallGuid, an end deadline two hours out
 * and default MidCallSettings. Progress is read from the Started and Ended pair. The Set* methods
 * mark the call ended with a terminal status, and the Update* methods map LiveSwitch
 * ConnectionState values to a status only while the call is ongoing. Started is never assigned
 * inside this class, so callers must set it before those updates take effect.
 */
using FM.LiveSwitch;
using System;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;

namespace JaltaRix.VideoCalling
{
    public class LocalCall
    {

        public CallType Type { get; set; }
        /// <summary>
        /// Stays 0 unless the call was built from parameters for a non-creator that carried a
        /// VideoCallID.
        /// </summary>
        public int ItemID { get; set; }
        public Guid CallGuid { get; set; }
        /// <summary>
        /// Inside this class it changes only through SetStatus or the parameters constructor;
        /// otherwise it keeps the enum's default value.
        /// </summary>
        public VideoCallStatus Status { get; set; }




        public bool IsCallCreator { get; set; }
        public bool LocalMediaCaptureStarted { get; set; }
        public bool LocalMediaCaptureStopped { get; set; }
        public string RegistrationToken { get; set; }
        public bool GatewayRegistered { get; set; }
        public DateTime? FirstConnectionAttempt { get; set; }
        public bool Started { get; set; }
        public bool Ended { get; set; }

        /// <summary>
        /// Stamped with local time on each disconnected update in UpdateStatusFromConnectionStates,
        /// so it holds the latest report rather than the first; cleared when both directions are
        /// connected again.
        /// </summary>
        public DateTime? DisconnectedWhen { get; set; }
        public bool Disconnected { get; set; }

        public bool CreatedVoicemail { get; set; }

        public DateTime? MinutesEndWhen { get; set; }

        /// <summary>
        /// Taken from the local clock at construction, two hours after the object is created.
        /// </summary>
        public DateTime? EndCallWhen { get; set; }

        public int? ThreadID { get; set; }

        public MidCallSettings CallSettings { get; set; }

        /// <summary>
        /// A call built this way always counts as the creator; ItemID stays 0 and Status keeps its
        /// default until updated.
        /// </summary>
        public LocalCall(CallType type)
        {
            Type = type;

            IsCallCreator = true;

            EndCallWhen = DateTime.Now.AddHours(2);

            CallSettings = new MidCallSettings();

            CallGuid = Guid.NewGuid();

            // Only the voicemail type marks CreatedVoicemail at creation.
            if (type == CallType.DraneVelVideoCallVoicemail)
            {
                CreatedVoicemail = true;
            }

           
        }

        public LocalCall(VideoCallParameters callParams)
        {
            Type = callParams.CallType;
            IsCallCreator = callParams.IsCallCreator;
            ThreadID = callParams.ThreadID;

            // Only a non-creator copies VideoCallID into ItemID; a creator keeps 0 even if the
            // parameters carry one.
            if (!callParams.IsCallCreator)
            {
                if (callParams.VideoCallID.HasValue)
                {
                    ItemID = callParams.VideoCallID.Value;
                }
            }

            // Only DraneVelVideoCall starts in Connecting; other call types keep the default
            // status.
            if (callParams.CallType == CallType.DraneVelVideoCall)
            {
                Status = VideoCallStatus.Connecting;
            }

            EndCallWhen = DateTime.Now.AddHours(2);

            CallSettings = new MidCallSettings();

            CallGuid = Guid.NewGuid();


        }

        /// <summary>
        /// Started and Ended give three named phases: new (neither), ongoing (Started only) and
        /// complete (both). A call ended before it started, as when SetCallFailed runs first,
        /// matches none of the three.
        /// </summary>
        public bool IsNew()
        {
            return !Started && !Ended;
        }

        public bool IsOngoing()
        {
            return Started && !Ended;
        }

        public bool IsComplete()
        {
            return Started && Ended;
        }



        /// <summary>
        /// Counts as completed: either party finishing or disconnecting, an expired mid-call
        /// reconnect, an aborted peer connection or a rejection; VideoCallFailed and
        /// AbandonedWaitingRoom are not included.
        /// </summary>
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
        /// Overlaps HasCompletedStatus on the two disconnected-by statuses. It also includes
        /// VideoCallFailed and the Reconnecting and Disconnected statuses set while a call is
        /// ongoing.
        /// </summary>
        public bool HasDisconnectedStatus()
        {
            return Status == VideoCallStatus.VideoCallDisconnectedByCreator ||
                Status == VideoCallStatus.VideoCallDisconnectedByReceiver ||
                Status == VideoCallStatus.VideoCallFailed ||
                Status == VideoCallStatus.VideoCallDisconnected ||
                Status == VideoCallStatus.VideoCallReconnecting;
        }

        /// <summary>
        /// Becomes false as soon as any Set* method has run, since each of them sets Ended.
        /// </summary>
        public bool CanEndCall()
        {
            return !Ended;
        }

        public void SetCallFailed()
        {
            Ended = true;
            SetStatus(VideoCallStatus.VideoCallFailed);
        }

        public void SetCallWaitingRoomAbandoned()
        {
            Ended = true;
            SetStatus(VideoCallStatus.AbandonedWaitingRoom);
        }

        public void SetCallCoparentRejected()
        {
            Ended = true;
            SetStatus(VideoCallStatus.CoParentRejected);
        }

        /// <summary>
        /// Blames whichever side's stream failed: downstream only points at the remote party, and
        /// upstream only or both point at the local one. Example: the creator with upstream
        /// Connected and downstream Failed gets VideoCallDisconnectedByReceiver. If neither state
        /// is Failed, the call is still marked ended but its status is left unchanged.
        /// </summary>
        public void SetCallDisconnected(ConnectionState upstreamConnectionState, ConnectionState downstreamConnectionState)
        {
            Ended = true;

            if (downstreamConnectionState == ConnectionState.Failed && upstreamConnectionState != ConnectionState.Failed)
            {
                VideoCallStatus status = IsCallCreator ? VideoCallStatus.VideoCallDisconnectedByReceiver : VideoCallStatus.VideoCallDisconnectedByCreator;
                SetStatus(status);
            }
            else if (downstreamConnectionState != ConnectionState.Failed && upstreamConnectionState == ConnectionState.Failed)
            {
                VideoCallStatus status = IsCallCreator ? VideoCallStatus.VideoCallDisconnectedByCreator : VideoCallStatus.VideoCallDisconnectedByReceiver;
                SetStatus(status);
            }
            else if (downstreamConnectionState == ConnectionState.Failed && upstreamConnectionState == ConnectionState.Failed)
            {
                VideoCallStatus status = IsCallCreator ? VideoCallStatus.VideoCallDisconnectedByCreator : VideoCallStatus.VideoCallDisconnectedByReceiver;
                SetStatus(status);
            }
        }

        /// <summary>
        /// wasRemoteCompleted credits the other party with finishing, so the creator gets
        /// CompletedByReceiver and the receiver gets CompletedByCreator. forceComplete applies only
        /// to the creator and overrides wasRemoteCompleted with MidCallReconnectExpired; a receiver
        /// ignores it.
        /// </summary>
        public void SetCallEndedAndUpdateStatus(bool wasRemoteCompleted = false, bool forceComplete = false)
        {
            Ended = true;

            if (IsCallCreator)
            {
                if (!forceComplete)
                {
                    VideoCallStatus status = wasRemoteCompleted ? VideoCallStatus.VideoCallCompletedByReceiver : VideoCallStatus.VideoCallCompletedByCreator;
                    SetStatus(status);
                }
                else
                {
                    SetStatus(VideoCallStatus.VideoCallMidCallReconnectExpired);
                }
            }
            else
            {
                VideoCallStatus status = wasRemoteCompleted ? VideoCallStatus.VideoCallCompletedByCreator : VideoCallStatus.VideoCallCompletedByReceiver;
                SetStatus(status);
            }
        }

        public void UpdateStatusFromConnectionStates(ConnectionState upstreamConnectionState, ConnectionState downstreamConnectionState)
        {
            // Calls that are new or already ended are ignored, so a late connection event cannot
            // reopen a finished call.
            if (IsOngoing())
            {
                // The checks run in order: any direction still New, Initializing or Connecting
                // means Reconnecting, even if the other direction has failed. Combinations that
                // match no branch, such as upstream Connected with downstream Failing, leave the
                // status and flags as they are.
                if (upstreamConnectionState == ConnectionState.New
                    || upstreamConnectionState == ConnectionState.Initializing
                    || upstreamConnectionState == ConnectionState.Connecting
                    || downstreamConnectionState == ConnectionState.New
                    || downstreamConnectionState == ConnectionState.Initializing
                    || downstreamConnectionState == ConnectionState.Connecting)
                {
                    SetStatus(VideoCallStatus.VideoCallReconnecting);
                }
                else if (upstreamConnectionState == ConnectionState.Connected
                    && downstreamConnectionState == ConnectionState.Connected)
                {
                    Disconnected = false;
                    DisconnectedWhen = null;
                    SetStatus(VideoCallStatus.VideoCallStarted);
                }
                else if (upstreamConnectionState == ConnectionState.Failing
                    || upstreamConnectionState == ConnectionState.Failed
                    || downstreamConnectionState == ConnectionState.Closing
                     || downstreamConnectionState == ConnectionState.Closed)
                {
                    Disconnected = true;
                    DisconnectedWhen = DateTime.Now;
                    SetStatus(VideoCallStatus.VideoCallDisconnected);
                }
            }
        }

        /// <summary>
        /// Uses the same mapping as UpdateStatusFromConnectionStates but reads only the upstream
        /// state; DisconnectedWhen is neither stamped nor cleared here.
        /// </summary>
        public void UpdateVoicemailStatusFromConnectionStates(ConnectionState upstreamConnectionState)
        {
            if (IsOngoing())
            {
                if (upstreamConnectionState == ConnectionState.New
                    || upstreamConnectionState == ConnectionState.Initializing
                    || upstreamConnectionState == ConnectionState.Connecting)
                {
                    SetStatus(VideoCallStatus.VideoCallReconnecting);
                }
                else if (upstreamConnectionState == ConnectionState.Connected)
                {
                    Disconnected = false;
                    SetStatus(VideoCallStatus.VideoCallStarted);
                }
                else if (upstreamConnectionState == ConnectionState.Failing
                    || upstreamConnectionState == ConnectionState.Failed)
                {
                    Disconnected = true;
                    SetStatus(VideoCallStatus.VideoCallDisconnected);
                }
            }
        }

        /// <summary>
        /// Assigns only when the status differs; with no other side effect, repeating a status is a
        /// no-op.
        /// </summary>
        private void SetStatus(VideoCallStatus newStatus)
        {
            if (Status != newStatus)
            {

                Status = newStatus;
            }
        }
    }


}
