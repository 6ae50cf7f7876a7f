// Stand-in for the FM.LiveSwitch SDK's SFU connections and the members the Android head calls on the shared
// Channel and LocalMedia types of stubs/FM.LiveSwitch (added here as C# extension members). No registry here serves
// the SDK. There is no media server on this machine: opening a connection goes Connecting -> Failed and its future
// is rejected; closing goes Closing -> Closed. Local media has no capture device behind it: it starts and stops,
// and has no tracks and no camera inputs.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace FM.LiveSwitch
{
    public class ConnectionConfig
    {
        public bool LocalAudioMuted { get; set; }
    }

    public class SfuConnection : ManagedConnection
    {
        internal SfuConnection(Channel channel, ConnectionInfo remoteConnectionInfo, AudioStream audioStream, VideoStream videoStream)
        {
            Channel = channel;
            RemoteConnectionInfo = remoteConnectionInfo;
            AudioStream = audioStream;
            VideoStream = videoStream;
        }

        public event Action<ManagedConnection> OnStateChange;

        public Channel Channel { get; }
        public ConnectionInfo RemoteConnectionInfo { get; }
        public AudioStream AudioStream { get; }
        public VideoStream VideoStream { get; }
        public bool DisableAutomaticIceServers { get; set; }
        public object Tag { get; set; }
        public ConnectionConfig Config { get; private set; } = new ConnectionConfig();

        void Go(ConnectionState state)
        {
            State = state;
            OnStateChange?.Invoke(this);
        }

        public Future<object> Open()
        {
            var promise = new Promise<object>();
            Go(ConnectionState.Initializing);
            Go(ConnectionState.Connecting);
            Go(ConnectionState.Failing);
            Go(ConnectionState.Failed);
            // Open settles before it returns, with OnStateChange already raised four times in a
            // row. In the SDK, these changes follow the connection's negotiation with the media
            // server after Open has returned.
            promise.Reject(new InvalidOperationException("No LiveSwitch media server can be reached from this machine."));
            return promise;
        }

        public Future<object> Close()
        {
            var promise = new Promise<object>();
            if (State != ConnectionState.Closed)
            {
                Go(ConnectionState.Closing);
                Go(ConnectionState.Closed);
            }
            promise.Resolve(null);
            return promise;
        }

        public Future<object> Update(ConnectionConfig config)
        {
            var promise = new Promise<object>();
            // The config is only stored and the future resolved at once. The SDK instead sends the
            // change over the connection and settles the future when that update is done.
            Config = config ?? throw new ArgumentNullException(nameof(config));
            promise.Resolve(null);
            return promise;
        }
    }

    public static class AndroidHeadChannelMembers
    {
        static readonly ConditionalWeakTable<Channel, List<SfuConnection>> connections = new ConditionalWeakTable<Channel, List<SfuConnection>>();

        static SfuConnection Add(Channel channel, SfuConnection connection)
        {
            var list = connections.GetOrCreateValue(channel);
            lock (list) list.Add(connection);
            return connection;
        }

        extension(Channel channel)
        {
            public SfuConnection CreateSfuUpstreamConnection(AudioStream audioStream, VideoStream videoStream) =>
                Add(channel, new SfuConnection(channel, null, audioStream, videoStream));

            public SfuConnection CreateSfuDownstreamConnection(ConnectionInfo remoteConnectionInfo, AudioStream audioStream, VideoStream videoStream) =>
                Add(channel, new SfuConnection(channel, remoteConnectionInfo ?? throw new ArgumentNullException(nameof(remoteConnectionInfo)), audioStream, videoStream));

            /// <summary>Closes every connection made on the channel.</summary>
            public void CloseAll()
            {
                var list = connections.GetOrCreateValue(channel);
                SfuConnection[] open;
                lock (list)
                {
                    open = list.ToArray();
                    list.Clear();
                }
                foreach (var connection in open)
                    connection.Close();
            }

            /// <summary>Messages go through the gateway, which can't be reached from this machine.</summary>
            public Future<object> SendMessage(string message)
            {
                var promise = new Promise<object>();
                promise.Reject(new InvalidOperationException("No LiveSwitch gateway can be reached from this machine."));
                return promise;
            }
        }
    }

    public static class AndroidHeadLocalMediaMembers
    {
        sealed class State
        {
            public bool VideoMuted;
            public bool Started;
            public bool Destroyed;
        }

        static readonly ConditionalWeakTable<LocalMedia, State> states = new ConditionalWeakTable<LocalMedia, State>();

        extension(LocalMedia media)
        {
            /// <summary>No microphone is captured here.</summary>
            public LocalAudioTrack AudioTrack => null;

            /// <summary>No camera is captured here.</summary>
            public LocalVideoTrack VideoTrack => null;

            public bool VideoMuted
            {
                get => states.GetOrCreateValue(media).VideoMuted;
                set => states.GetOrCreateValue(media).VideoMuted = value;
            }

            public Future<SourceInput[]> GetVideoSourceInputs()
            {
                var promise = new Promise<SourceInput[]>();
                promise.Resolve(Array.Empty<SourceInput>());
                return promise;
            }

            public Future<LocalMedia> Start()
            {
                var promise = new Promise<LocalMedia>();
                var state = states.GetOrCreateValue(media);
                if (state.Destroyed)
                {
                    promise.Reject(new InvalidOperationException("The local media was destroyed."));
                    return promise;
                }
                state.Started = true;
                promise.Resolve(media);
                return promise;
            }

            public Future<LocalMedia> Stop()
            {
                var promise = new Promise<LocalMedia>();
                states.GetOrCreateValue(media).Started = false;
                promise.Resolve(media);
                return promise;
            }

            public void Destroy()
            {
                var state = states.GetOrCreateValue(media);
                state.Started = false;
                state.Destroyed = true;
            }
        }
    }
}
