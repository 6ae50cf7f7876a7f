/*
 * Contract for managing a call's channel and its upstream and downstream media connections. It
 * covers channel setup, outgoing channel messages, starting and reconnecting each direction, and
 * querying connection state. Starting upstream is synchronous, while starting downstream and both
 * reconnect methods return Tasks that callers await.
 */
using FM.LiveSwitch;
using System.Threading.Tasks;
using ALRITRA.Core.Models.Calling;

namespace JaltaRix.Interfaces.VideoCalling
{
    public interface IVideoCallConnectionsManager
    {

        bool Start();
        void InitChannel(Channel channel, CallType type);
        void SetRegisteredChannels(Channel[] channelsFromRegistration);
        void CloseChannelConnections();
        void LeaveChannel(Client client);
        void Channel_SendMessage(string jsonObject);
        void Channel_SendCompleteCallMessage();
        void Channel_SendLeavingCallMessage();
        void Channel_SendLeavingFromDisconnectMessage();
        void StartUpstreamConnection(bool newConnectionAttempt = false);
        Task StartDownstreamConnection(bool newConnectionAttempt = false);
        /// <summary>
        /// The attempts count defaults to zero; the matching Can-Attempt checks below let callers
        /// test before calling.
        /// </summary>
        Task DownstreamReconnect_Async(int attempts = 0);
        Task UpstreamReconnect_Async(int attempts = 0);
        bool Downstream_CanAttemptReconnect();
        bool Upstream_CanAttemptReconnect();
        bool AllConnectionsConnected();
        bool AllVoicemailConnectionsConnected();
        bool HasRemoteClientJoined();
        bool IsReconnecting();
        /// <summary>
        /// These states are nullable, so callers must handle a missing value.
        /// </summary>
        ConnectionState? UpstreamConnectionState { get; }
        ConnectionState? DownstreamConnectionState { get; }
        bool CanStartUpstream();
        bool CanStartDownstream();
    }
}
