/*
 * Tests how LocalCall derives VideoCallStatus from its own flags, from the upstream and downstream
 * ConnectionState values and from the way the call ended. Call builds a call as its creator or its
 * receiver. The tests then set Started, pass connection states or end the call, and read Status,
 * Ended, Disconnected and DisconnectedWhen. The creator or receiver role decides which side a
 * completion or a disconnection is attributed to.
 */
using FM.LiveSwitch;
using JaltaRix.VideoCalling;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;
using Xunit;

namespace JaltaRix.Tests.VideoCalling
{
    public class LocalCallTests
    {
        /// <summary>
        /// A creator's parameters carry null as the last value, and a receiver's carry 34.
        /// </summary>
        private static LocalCall Call(bool isCreator) =>
            new LocalCall(new VideoCallParameters(CallType.DraneVelVideoCall, isCreator, 12, isCreator ? null : 34));

        // A call runs from Connecting to started to completed; who ended it decides the status.
        [Fact]
        public void Call_RunsToCompletion()
        {
            var call = Call(isCreator: true);
            Assert.Equal(VideoCallStatus.Connecting, call.Status);

            // Started must be set first, since connection states change nothing before the call
            // starts.
            call.Started = true;
            call.UpdateStatusFromConnectionStates(ConnectionState.Connected, ConnectionState.Connected);
            Assert.Equal(VideoCallStatus.VideoCallStarted, call.Status);
            Assert.True(call.IsOngoing());

            // On the creator's side, a completion by the remote end is reported as completed by
            // the receiver.
            call.SetCallEndedAndUpdateStatus(wasRemoteCompleted: true);
            Assert.True(call.IsComplete());
            Assert.Equal(VideoCallStatus.VideoCallCompletedByReceiver, call.Status);

            var received = Call(isCreator: false);
            received.SetCallEndedAndUpdateStatus(wasRemoteCompleted: true);
            // On the receiver's side, the same remote completion is reported as completed by the
            // creator.
            Assert.Equal(VideoCallStatus.VideoCallCompletedByCreator, received.Status);
        }

        // The side whose connection failed is the one that disconnected; both failing blames this side.
        [Theory]
        [InlineData(true, ConnectionState.Connected, ConnectionState.Failed, VideoCallStatus.VideoCallDisconnectedByReceiver)]
        [InlineData(true, ConnectionState.Failed, ConnectionState.Connected, VideoCallStatus.VideoCallDisconnectedByCreator)]
        [InlineData(false, ConnectionState.Failed, ConnectionState.Failed, VideoCallStatus.VideoCallDisconnectedByReceiver)]
        public void Disconnect_BlamesTheFailedSide(bool isCreator, ConnectionState up, ConnectionState down, VideoCallStatus expected)
        {
            // Traced: a creator with downstream Failed gets DisconnectedByReceiver, and with
            // upstream Failed gets DisconnectedByCreator. A receiver with both Failed gets
            // DisconnectedByReceiver, because it is this side.
            var call = Call(isCreator);
            call.SetCallDisconnected(up, down);
            // Every disconnection also marks the call as ended.
            Assert.True(call.Ended);
            Assert.Equal(expected, call.Status);
        }

        // Mid-call, a side still connecting means reconnecting; a failed upstream marks the call
        // disconnected with a time. Before the call starts, connection states change nothing.
        [Fact]
        public void ConnectionStates_UpdateOnlyAnOngoingCall()
        {
            var call = Call(isCreator: true);
            // With Started still false, even two failed states leave the status at Connecting.
            call.UpdateStatusFromConnectionStates(ConnectionState.Failed, ConnectionState.Failed);
            Assert.Equal(VideoCallStatus.Connecting, call.Status);

            call.Started = true;
            call.UpdateStatusFromConnectionStates(ConnectionState.Failed, ConnectionState.Connecting);
            Assert.Equal(VideoCallStatus.VideoCallReconnecting, call.Status);

            // Once the downstream is connected, the failed upstream alone gives
            // VideoCallDisconnected.
            call.UpdateStatusFromConnectionStates(ConnectionState.Failed, ConnectionState.Connected);
            Assert.Equal(VideoCallStatus.VideoCallDisconnected, call.Status);
            Assert.True(call.Disconnected);
            Assert.NotNull(call.DisconnectedWhen);
        }
    }
}
