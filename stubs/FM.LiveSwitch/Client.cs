// Stands in for the FM.LiveSwitch SDK, which no registry here serves.
// Written from VideoCallInstance, which makes one Client per call (gateway URL, application id, user id,
// device id from settings), watches OnStateChange and reads State. A LiveSwitch gateway is a server that
// can't be had on this machine, so a registration is rejected and the client goes back to Unregistered;
// there is no media engine behind this stand-in.
using System;
using System.Threading.Tasks;

namespace FM.LiveSwitch
{
    public enum ClientState
    {
        Unregistered,
        Registering,
        Registered,
        Unregistering
    }

    public class Client
    {
        private ClientState _state = ClientState.Unregistered;

        public Client(string gatewayUrl, string applicationId, string userId, string deviceId)
        {
            GatewayUrl = gatewayUrl;
            ApplicationId = applicationId;
            UserId = userId;
            DeviceId = deviceId;
            Id = Guid.NewGuid().ToString("N");
        }

        public event Action<Client> OnStateChange;

        public string Id { get; }

        public string GatewayUrl { get; }

        public string ApplicationId { get; }

        public string UserId { get; }

        public string DeviceId { get; }

        public ClientState State
        {
            get => _state;
            private set
            {
                if (_state == value)
                    return;
                _state = value;
                OnStateChange?.Invoke(this);
            }
        }

        /// <summary>
        /// Goes to Registering; then, off the caller's thread as a gateway's answer would come, the
        /// future is rejected and the client goes back to Unregistered.
        /// </summary>
        public Future<Channel[]> Register(string token)
        {
            var promise = new Promise<Channel[]>();
            State = ClientState.Registering;
            Task.Run(() =>
            {
                promise.Reject(new InvalidOperationException($"No LiveSwitch gateway can be reached from this machine ({GatewayUrl})."));
                State = ClientState.Unregistered;
            });
            return promise;
        }

        public Future<object> Unregister()
        {
            var promise = new Promise<object>();
            if (State == ClientState.Registered)
            {
                State = ClientState.Unregistering;
                State = ClientState.Unregistered;
            }
            promise.Resolve(null);
            return promise;
        }

        public Future<object> Leave(string channelId)
        {
            var promise = new Promise<object>();
            promise.Resolve(null);
            return promise;
        }
    }
}
