/*
 * Contract for a single LiveSwitch call client tied to a call Guid, covering registration, local
 * and remote media, upstream and downstream connections, and sending channel messages. Most
 * operations return LiveSwitch Future values, so callers chain on or wait for their completion
 * rather than getting results directly.
 */
using System;
using System.Threading.Tasks;
using FM.LiveSwitch;
using JaltaRix.Controls.Custom;

namespace JaltaRix.Interfaces.VideoCalling
{
    public interface ILiveSwitchClientImplementation
    {
        Guid CallGuid { get; set; }
        string ClientID(Client client);
        Future<Channel[]> Register(FM.LiveSwitch.Client client, string token);
        Future<object> Unregister(Client client);
        Future<LocalMedia> CreateLocalMedia(VideoCallContainer container);
        bool StopLocalMedia();
        void CloseConnections(Channel channel);
        void LeaveChannel(Client client, Channel channel);
        Future<object> CreateUpstreamConnection(Channel channel, Action<ManagedConnection> OnStateChangeCallback);   
        /// <summary>
        /// Unlike the upstream method, this returns a Task that wraps the Future, so callers await
        /// the Task first and then handle the Future it yields.
        /// </summary>
        Task<Future<object>> CreateDownstreamConnection(Channel channel, ConnectionInfo connectionInfo, Action<ManagedConnection> OnStateChangeCallback);
        void StopRemoteMedia();
        void ToggleCameraInputSource(int id);
        Future<object> SetAudioMuted(bool audioMuted);
        Future<object> SetVideoDisabled(bool videoDisabled);
        Future<object> SendMessage(Channel channel, String message);
        
    }
}
