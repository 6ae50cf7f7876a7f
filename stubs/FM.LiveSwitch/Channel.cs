// Stands in for the FM.LiveSwitch SDK, which no registry here serves.
// Written from VideoCallConnectionsManager: a channel lists the remote clients and their upstream
// connections and raises OnMessage, OnRemoteClientJoin and OnRemoteUpstreamConnectionOpen/Close; a
// managed connection reports its State. Log.Debug writes to the debug output.
using System;

namespace FM.LiveSwitch
{
    public enum ConnectionState
    {
        New,
        Initializing,
        Connecting,
        Connected,
        Failing,
        Failed,
        Closing,
        Closed
    }

    public class ClientInfo
    {
        public string Id { get; set; }
    }

    public class ConnectionInfo
    {
        public string Id { get; set; }

        public bool HasAudio { get; set; }

        public bool HasVideo { get; set; }
    }

    public class Channel
    {
        public Channel(string id)
        {
            Id = id;
        }

        public event Action<ClientInfo, string> OnMessage;
        public event Action<ClientInfo> OnRemoteClientJoin;
        public event Action<ConnectionInfo> OnRemoteUpstreamConnectionOpen;
        public event Action<ConnectionInfo> OnRemoteUpstreamConnectionClose;

        public string Id { get; }

        public ClientInfo[] RemoteClientInfos { get; set; } = new ClientInfo[0];

        public ConnectionInfo[] RemoteUpstreamConnectionInfos { get; set; } = new ConnectionInfo[0];
    }

    public class ManagedConnection
    {
        public ConnectionState State { get; protected set; } = ConnectionState.New;
    }

    public class LocalMedia
    {
    }

    public static class Log
    {
        public static void Debug(string message) => System.Diagnostics.Debug.WriteLine(message);
    }
}
