/*
 * Manages the LiveSwitch channel and the two media connections of one video call: upstream sends
 * local media and downstream receives the remote side's media. SetRegisteredChannels must run
 * before Start, which binds the first registered channel through InitChannel. For ordinary calls,
 * InitChannel also subscribes channel events that record the remote client and its upstream
 * connection and react to peer messages. Connection state callbacks store
 * Upstream/DownstreamConnectionState and, once both states are known, push the pair to the current
 * call's status. The reconnect methods poll roughly once per second for up to 30 attempts, then
 * give up through OnCallDisconnected_Async.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FM.LiveSwitch;
using Newtonsoft.Json;
using ALRITRA.Core.Models.VideoCalling;
using JaltaRix.Data;
using JaltaRix.Interfaces.VideoCalling;

namespace JaltaRix.Managers.Communication
{
    public class VideoCallConnectionsManager : IVideoCallConnectionsManager
    {
        #region MEMBER VARIABLES

        /// <summary>
        /// Owning call context; it supplies the LiveSwitch client, the current call, the UI and
        /// timer managers, and the disconnect and leave handlers every method here relies on.
        /// </summary>
        private VideoCallInstance _videoCallInstance;

        /// <summary>
        /// Channels handed over at registration; Start only ever uses index 0.
        /// </summary>
        private Channel[] _channels;
        /// <summary>
        /// Channel in use after InitChannel; every send, leave, connection and lookup call targets
        /// it.
        /// </summary>
        private Channel _currentChannel;

        // CLIENT INFO'S
        private ClientInfo _remoteClientInfo;

        // CONNECTION INFO'S
        private ConnectionInfo _remoteConnectionInfo;

        // STATE'S
        private bool _channelCreated = false;
        /// <summary>
        /// Set when the channel already lists remote clients at init, or later by the join event;
        /// it is never reset here.
        /// </summary>
        private bool _remoteClientJoined = false;

        // UPSTREAM STATE'S
        private List<string> _connectionIds = new List<string>();
        /// <summary>
        /// Becomes true on the first remote upstream open and gates CanStartDownstream, because a
        /// downstream connection needs that remote connection info.
        /// </summary>
        private bool _remoteConnectionOpened = false;

        // CONNECTION STATE HANDLERS
        public ConnectionState? UpstreamConnectionState { get; set; }
        /// <summary>
        /// Both states stay null until their first state callback (or a start failure), and the
        /// helpers treat null as "not started".
        /// </summary>
        public ConnectionState? DownstreamConnectionState { get; set; }

        /// <summary>
        /// Set for the whole reconnect loop and cleared only when a reconnect attempt's connection
        /// starts, so the CanAttemptReconnect checks refuse to start a second loop meanwhile.
        /// </summary>
        private bool _upstreamReconnecting = false;
        private bool _downstreamReconnecting = false;

        /// <summary>
        /// True while a start is in flight; cleared only on an early return or a start failure, so
        /// a started connection keeps it set and CanStart* stays false afterwards.
        /// </summary>
        private bool _attemptingUpstreamConnection = false;
        private bool _attemptingDownstreamConnection = false;
        #endregion

        public VideoCallConnectionsManager(VideoCallInstance videoCallInstance)
        {
            this._videoCallInstance = videoCallInstance;
        }

        public void SetRegisteredChannels(Channel[] channelsFromRegistration)
        {
            _channels = channelsFromRegistration;
        }

        /// <summary>
        /// Returns false without touching the channel when the calling service has no valid
        /// instance or registration produced an empty channel array; otherwise it initialises the
        /// first channel for the current call type and returns true.
        /// </summary>
        public bool Start()
        {
            if (App.VideoCallingService.HasValidInstance())
            {
                if (_channels.Length == 0)
                {
                    return false;
                }

                InitChannel(
                    _channels[0],
                    _videoCallInstance.CurrentCall.Type
                    );

                return true;
            }

            return false;
        }

        #region CHANNEL

        /// <summary>
        /// Records the channel and marks it created for every call type, but only CallType.Call
        /// subscribes to peer events; other types, such as voicemail, get no messages, join or
        /// remote-connection notifications. A channel that already has remote clients counts as
        /// joined immediately, because the join event fires only for later arrivals.
        /// </summary>
        public void InitChannel(
            Channel channel,
            ALRITRA.Core.Models.Calling.CallType type)
        {
            try
            {
                _currentChannel = channel;

                _channelCreated = true;

                if (type != ALRITRA.Core.Models.Calling.CallType.Call)
                {
                    return;
                }

                if (channel.RemoteClientInfos.Length > 0)
                {
                    _remoteClientJoined = true;
                }

                channel.OnMessage += Channel_OnMessageReceived;
                channel.OnRemoteClientJoin += OnRemoteClientJoinedChannel;
                channel.OnRemoteUpstreamConnectionOpen += OnRemoteUpstreamConnectionOpen;
                channel.OnRemoteUpstreamConnectionClose += OnRemoteUpstreamConnectionClose;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Delegates to the LiveSwitch client to close the connections on the current channel;
        /// unlike the other channel methods it does not check whether a channel was created.
        /// </summary>
        public void CloseChannelConnections()
        {
            _videoCallInstance.CurrentCallLiveSwitchClient.CloseConnections(
                _currentChannel
                );
        }

        /// <summary>
        /// Does nothing before InitChannel. Handlers are removed before leaving so no late events
        /// reach this manager; removing a handler that was never added, as for non-Call types, is a
        /// no-op for C# events.
        /// </summary>
        public void LeaveChannel(Client client)
        {
            try
            {
                if (!_channelCreated)
                {
                    return;
                }

                _currentChannel.OnMessage -= Channel_OnMessageReceived;
                _currentChannel.OnRemoteClientJoin -= OnRemoteClientJoinedChannel;
                _currentChannel.OnRemoteUpstreamConnectionOpen -= OnRemoteUpstreamConnectionOpen;
                _currentChannel.OnRemoteUpstreamConnectionClose -= OnRemoteUpstreamConnectionClose;

                _videoCallInstance.CurrentCallLiveSwitchClient.LeaveChannel(
                    client,
                    _currentChannel
                    );
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Silently drops the message if no channel has been initialised yet.
        /// </summary>
        public void Channel_SendMessage(string jsonObject)
        {
            try
            {
                if (!_channelCreated)
                {
                    return;
                }

                _videoCallInstance.CurrentCallLiveSwitchClient.SendMessage(
                    _currentChannel,
                    jsonObject
                    );
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Tells the peer that the call is complete; the receiving side answers with
        /// LeaveCall_Async. Data carries the local time as text.
        /// </summary>
        public void Channel_SendCompleteCallMessage()
        {
            try
            {
                var action = new VideoCallActionMessage()
                {
                    UserID = AppSettings.UserID,
                    Action = VideoCallAction.RemoteCompletedCall,
                    Data = $"{DateTime.Now}"
                };

                string jsonObject = JsonConvert.SerializeObject(action);

                Channel_SendMessage(jsonObject);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Same shape as the completion message, but with RemoteLeaveCall, which the peer also
        /// handles by leaving the call.
        /// </summary>
        public void Channel_SendLeavingCallMessage()
        {
            try
            {
                var action = new VideoCallActionMessage()
                {
                    UserID = AppSettings.UserID,
                    Action = VideoCallAction.RemoteLeaveCall,
                    Data = $"{DateTime.Now}"
                };

                string jsonObject = JsonConvert.SerializeObject(action);

                Channel_SendMessage(jsonObject);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Sent when leaving because of a disconnect; peers react to it exactly as they do to the
        /// other two leave messages.
        /// </summary>
        public void Channel_SendLeavingFromDisconnectMessage()
        {
            try
            {
                var action = new VideoCallActionMessage()
                {
                    UserID = AppSettings.UserID,
                    Action = VideoCallAction.LeavingCallDisconnect,
                    Data = $"{DateTime.Now}"
                };

                string jsonObject = JsonConvert.SerializeObject(action);

                Channel_SendMessage(jsonObject);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Messages carry the sender's user ID, and a message whose ID matches the local user is
        /// ignored. Each of the three leave actions starts LeaveCall_Async without awaiting it.
        /// Every accepted message, leave actions included, is then forwarded to the UI manager.
        /// </summary>
        private void Channel_OnMessageReceived(
            ClientInfo remoteClientInfo,
            string message
            )
        {
            try
            {
                if (!App.VideoCallingService.HasValidInstance())
                {
                    return;
                }

                VideoCallActionMessage actionMessage = JsonConvert.
                    DeserializeObject<VideoCallActionMessage>(message);

                if (actionMessage.UserID == AppSettings.UserID)
                {
                    return;
                }

                switch (actionMessage.Action)
                {
                    case VideoCallAction.RemoteCompletedCall:
                        Task.Run(async () =>
                        {
                            await _videoCallInstance.LeaveCall_Async();
                        });
                        break;
                    case VideoCallAction.RemoteLeaveCall:
                        Task.Run(async () =>
                        {
                            await _videoCallInstance.LeaveCall_Async();
                        });
                        break;
                    case VideoCallAction.LeavingCallDisconnect:
                        Task.Run(async () =>
                        {
                            await _videoCallInstance.LeaveCall_Async();
                        });
                        break;
                    default:
                        break;
                }

                _videoCallInstance.CurrentCallUIManager.OnChannelMessage(
                    actionMessage
                    );
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Keeps the latest joining client's info; a second join overwrites the first.
        /// </summary>
        private void OnRemoteClientJoinedChannel(
            ClientInfo remoteClientInfo
            )
        {
            try
            {
                _remoteClientJoined = true;
                _remoteClientInfo = remoteClientInfo;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Always stores the newest connection info, so StartDownstreamConnection targets the most
        /// recent remote upstream. Only the first connection ID is added to the list; any later
        /// open is treated as the remote side reconnecting.
        /// </summary>
        private void OnRemoteUpstreamConnectionOpen(
            ConnectionInfo connectionInfo
            )
        {
            try
            {
                _remoteConnectionOpened = true;
                _remoteConnectionInfo = connectionInfo;

                if (_connectionIds.Count > 0)
                {
                    // reconnecting connection.
                    return;
                }

                _connectionIds.Add(connectionInfo.Id);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Only an InCall status is changed, and the creator and non-creator sides get different
        /// statuses; any other status is left as it is.
        /// </summary>
        private void OnRemoteUpstreamConnectionClose(
            ConnectionInfo connectionInfo
            )
        {
            try
            {
                if (!App.VideoCallingService.HasValidInstance())
                {
                    return;
                }

                if (!_videoCallInstance.HasCurrentCall())
                {
                    return;
                }

                if (_videoCallInstance.CurrentCall.Status == VideoCallStatus.InCall &&
                    _videoCallInstance.CurrentCall.IsCallCreator)
                {
                    _videoCallInstance.CurrentCall.Status = VideoCallStatus.RemoteLeftCreatorLeftChannel;
                }
                else if (_videoCallInstance.CurrentCall.Status == VideoCallStatus.InCall &&
                    !_videoCallInstance.CurrentCall.IsCallCreator)
                {
                    _videoCallInstance.CurrentCall.Status = VideoCallStatus.CreatorLeftRemoteLeftChannel;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Returns null only when reading the channel throws, for example before InitChannel has
        /// set it; DownstreamReconnect_Async treats null as a lost call and disconnects.
        /// </summary>
        private ConnectionInfo[] GetRemoteUpstreamConnectionInfos()
        {
            try
            {
                return _currentChannel.RemoteUpstreamConnectionInfos;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );

                return null;
            }
        }

        #endregion

        #region UPSTREAM

        // INITIAL CONNECTION
        public void StartUpstreamConnection(
            bool newConnectionAttempt = false
            )
        {
            // Marks a start as in flight, then requests the upstream connection from the
            // LiveSwitch client. It bails out if the channel has no remote client list. Success
            // runs OnUpstreamConnectionStarted and failure runs the failure handler, which
            // disconnects the call. A null promise or a thrown exception also disconnects the
            // call, started in the background.
            try
            {
                _attemptingUpstreamConnection = true;

                if (_currentChannel.RemoteClientInfos == null)
                {
                    _attemptingUpstreamConnection = false;

                    return;
                }

                if (newConnectionAttempt)
                {
                    _videoCallInstance.LogAction(
                           VideoCallAction.AttemptAnotherDownstreamConnection
                           );
                }

                var started = _videoCallInstance.CurrentCallLiveSwitchClient.CreateUpstreamConnection(
                    _currentChannel,
                    Upstream_OnConnectionStateChanged
                    ).Then((object obj) =>
                    {
                        OnUpstreamConnectionStarted(
                            newConnectionAttempt
                            );
                    }).Fail(async (Exception ex) =>
                    {
                        await Upstream_StartConnectionFailed_Async(
                            ex
                            );
                    });
                if (started == null) Task.Run(async () => await _videoCallInstance.OnCallDisconnected_Async());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
                Task.Run(async () => await _videoCallInstance.OnCallDisconnected_Async());
            }
        }

        /// <summary>
        /// Only retries while there is no connectivity: each pass sleeps 1 s on the current thread
        /// and recurses with attempts + 1. Starting at 0, the loop gives up when attempts reaches
        /// 30, roughly 30 s of waiting, and disconnects the call. As soon as connectivity returns,
        /// a single new upstream start is issued.
        /// </summary>
        public async Task UpstreamReconnect_Async(
            int attempts = 0
            )
        {
            try
            {
                if (!App.VideoCallingService.HasValidInstance())
                {
                    return;
                }

                if (!_videoCallInstance.HasCurrentCall())
                {
                    return;
                }

                Upstream_SetAttemptingReconnect();

                if (attempts >= 30)
                {
                    await _videoCallInstance.OnCallDisconnected_Async(
                        );

                    return;
                }

                // if there is not connectivity, we want to loop for
                // another attempt.
                if (!App.HasConnectivity())
                {
                    System.Threading.Thread.Sleep(1000);

                    await UpstreamReconnect_Async(
                        ++attempts
                        );

                    return;
                }

                StartUpstreamConnection(
                    newConnectionAttempt: true
                    );
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        // determines whether or not we are eligible to attempt a reconnect
        public bool Upstream_CanAttemptReconnect()
        {
            // A reconnect is allowed only when none is running and the last upstream state is
            // Failing, Failed, Closing or Closed; a null state (never connected) returns false.
            if (_upstreamReconnecting)
            {
                return false;
            }

            if (UpstreamConnectionState == ConnectionState.Failing ||
               UpstreamConnectionState == ConnectionState.Failed ||
               UpstreamConnectionState == ConnectionState.Closing ||
               UpstreamConnectionState == ConnectionState.Closed)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// On a reconnect, it clears the reconnect flag and reapplies the call's saved audio-mute
        /// and video-disabled settings to the new connection. On the first start it starts the
        /// stopwatch timer, and only the call creator also starts the call-length timer, before
        /// notifying the UI and logging.
        /// </summary>
        private void OnUpstreamConnectionStarted(
            bool newConnectionAttempt = false
            )
        {
            try
            {
                if (newConnectionAttempt)
                {
                    _upstreamReconnecting = false;

                    _videoCallInstance.LogAction(
                           VideoCallAction.UpstreamConnectionStarted
                           );

                    _videoCallInstance.Call_SetAudioMute(
                        _videoCallInstance.CurrentCall.CallSettings.AudioMuted,
                        false
                        );

                    _videoCallInstance.Call_SetVideoBlocked(
                        _videoCallInstance.CurrentCall.CallSettings.VideoDisabled,
                        false
                        );

                    return;
                }

                _videoCallInstance.CurrentCallTimersManager.CreateAndStartStopwatchTimer();

                if (_videoCallInstance.CurrentCall.IsCallCreator)
                {
                    _videoCallInstance.CurrentCallTimersManager.CreateAndStartCallLengthTimer();

                    _videoCallInstance.CurrentCallUIManager.OnUpstreamStarted();

                    _videoCallInstance.LogAction(
                           VideoCallAction.UpstreamConnectionStarted
                           );
                }
                else
                {
                    _videoCallInstance.CurrentCallUIManager.OnUpstreamStarted();

                    _videoCallInstance.LogAction(
                           VideoCallAction.UpstreamConnectionStarted
                           );
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                   ex,
                   _videoCallInstance.CurrentCall
                   );
            }
        }

        /// <summary>
        /// State is stored only while the service and current call exist. A Failed state with
        /// connectivity is logged separately from plain connectivity loss. The call status is
        /// recomputed from both directions, but only after downstream has reported at least once.
        /// </summary>
        private void Upstream_OnConnectionStateChanged(
            ManagedConnection connection
            )
        {
            try
            {
                if (App.VideoCallingService.HasValidInstance() &&
                    _videoCallInstance.HasCurrentCall())
                {    
                    UpstreamConnectionState = connection.State;

                    if (connection.State == ConnectionState.Failed && App.HasConnectivity())
                    {
                        _videoCallInstance.LogAction(
                            VideoCallAction.FailedUpstreamStateWithInternet
                            );
                    }

                    if (DownstreamConnectionState.HasValue)
                    {
                        _videoCallInstance.CurrentCall.UpdateStatusFromConnectionStates(
                            connection.State,
                            DownstreamConnectionState.Value
                            );
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Marks upstream as Failed and clears the in-flight flag before disconnecting, so the
        /// CanStart and CanAttemptReconnect checks see the failure.
        /// </summary>
        private async Task Upstream_StartConnectionFailed_Async(Exception ex)
        {
            _attemptingUpstreamConnection = false;

            _videoCallInstance.CurrentCallUIManager.OnUpstreamFailed();

            UpstreamConnectionState = ConnectionState.Failed;

            await _videoCallInstance.OnCallDisconnected_Async();

            RaygunHelper.SendInBackgroundWithObject(
               ex,
               _videoCallInstance.CurrentCall
               );
        }

        /// <summary>
        /// Idempotent: calling it while already reconnecting changes nothing.
        /// </summary>
        private void Upstream_SetAttemptingReconnect()
        {
            if (!_upstreamReconnecting)
            {
                _upstreamReconnecting = true;
            }
        }

        #endregion

        #region DOWNSTREAM

        // INITIAL CONNECTION
        public async Task StartDownstreamConnection(
            bool newConnectionAttempt = false
            )
        {
            // Requires remote connection info, set by the remote upstream open event or by
            // DownstreamReconnect_Async; without it this returns and clears the in-flight flag. It
            // awaits the connection object, then attaches success and failure continuations like
            // the upstream start.
            try
            {
                _attemptingDownstreamConnection = true;

                if (_currentChannel.RemoteClientInfos == null ||
                    _remoteConnectionInfo == null)
                {
                    _attemptingDownstreamConnection = false;

                    return;
                }

                var created = await _videoCallInstance.CurrentCallLiveSwitchClient.CreateDownstreamConnection(
                    _currentChannel,
                    _remoteConnectionInfo,
                    Downstream_OnConnectionStateChanged
                    );

                created.Then((object obj) =>
                {
                    Downstream_OnConnectionStarted(
                        newConnectionAttempt
                        );

                }).Fail(async (Exception ex) =>
                {
                    await Downstream_StartConnectionFailed_Async(
                        ex
                        );
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Same 30-attempt, 1 s polling loop as the upstream reconnect, but after connectivity
        /// returns it also waits for the remote side. It picks the first remote upstream connection
        /// and starts downstream only once that connection has both video and audio. An empty list
        /// or a connection missing either track sleeps and retries, consuming attempts. A null list
        /// disconnects the call at once.
        /// </summary>
        public async Task DownstreamReconnect_Async(
            int attempts = 0
            )
        {
            try
            {
                if (!App.VideoCallingService.HasValidInstance())
                {
                    return;
                }

                if (!_videoCallInstance.HasCurrentCall())
                {
                    return;
                }

                Downstream_SetAttemptingReconnect();

                if (attempts >= 30)
                {
                    await _videoCallInstance.OnCallDisconnected_Async();

                    return;
                }

                if (!App.HasConnectivity())
                {
                    System.Threading.Thread.Sleep(1000);

                    await DownstreamReconnect_Async(
                        ++attempts
                        );

                    return;
                }

                ConnectionInfo[] remoteConnections = GetRemoteUpstreamConnectionInfos();

                if (remoteConnections == null)
                {
                    await _videoCallInstance.OnCallDisconnected_Async();

                    return;
                }

                // START CONNECTION, WE HAVE REMOTE CONNECTION INFO
                if (remoteConnections.Length >= 1)
                {
                    _remoteConnectionInfo = remoteConnections[0];

                    // START CONNECTION WITH NEW REMOTE CONNECTION INFO
                    // because of video
                    if (_remoteConnectionInfo.HasVideo && _remoteConnectionInfo.HasAudio)
                    {
                        await StartDownstreamConnection(
                            newConnectionAttempt: true
                            );

                        return;
                    }

                    System.Threading.Thread.Sleep(1000);

                    // We want to keep looping until we have the remote connection info
                    await DownstreamReconnect_Async(
                        ++attempts
                        );

                    return;
                }

                System.Threading.Thread.Sleep(1000);

                // We want to keep looping until we have the remote connection info
                await DownstreamReconnect_Async(
                    ++attempts
                        );
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        // determines whether or not we are eligible to attempt a reconnect
        public bool Downstream_CanAttemptReconnect()
        {
            // Same rule as the upstream check, applied to the downstream state and flag.
            if (_downstreamReconnecting)
            {
                return false;
            }

            if (DownstreamConnectionState == ConnectionState.Failing ||
               DownstreamConnectionState == ConnectionState.Failed ||
               DownstreamConnectionState == ConnectionState.Closing ||
               DownstreamConnectionState == ConnectionState.Closed)
            {
                return true;
            }

            return false;
        }

        // SECOND CONNECTION STARTED
        private void Downstream_OnConnectionStarted(
            bool newConnectionAttempt = false
            )
        {
            // Unlike upstream, a downstream start does not touch timers or the UI; a reconnect
            // only clears its flag before logging.
            try
            {
                if (newConnectionAttempt)
                {
                    _downstreamReconnecting = false;
                }

                _videoCallInstance.LogAction(
                       VideoCallAction.DownstreamConnectionStarted
                       );
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                   ex,
                   _videoCallInstance.CurrentCall
                   );
            }
        }

        /// <summary>
        /// Stores the state before checking the call, unlike the upstream handler; the call status
        /// is recomputed only once upstream has reported a state, with upstream passed first.
        /// </summary>
        private void Downstream_OnConnectionStateChanged(
            ManagedConnection connection
            )
        {
            try
            {
                DownstreamConnectionState = connection.State;

                if (_videoCallInstance != null &&
                    _videoCallInstance.HasCurrentCall())
                {
                    if (connection.State == ConnectionState.Failed && App.HasConnectivity())
                    {
                        _videoCallInstance.LogAction(
                            VideoCallAction.FailedDownstreamStateWithInternet
                            );
                    }

                    if (UpstreamConnectionState.HasValue)
                    {
                        _videoCallInstance.CurrentCall.UpdateStatusFromConnectionStates(
                            UpstreamConnectionState.Value,
                            connection.State
                            );
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(
                    ex,
                    _videoCallInstance.CurrentCall
                    );
            }
        }

        /// <summary>
        /// Mirrors the upstream failure path: mark Failed, clear the in-flight flag, notify the UI,
        /// disconnect, then report.
        /// </summary>
        private async Task Downstream_StartConnectionFailed_Async(Exception ex)
        {
            _attemptingDownstreamConnection = false;

            _videoCallInstance.CurrentCallUIManager.OnDownstreamFailed();

            DownstreamConnectionState = ConnectionState.Failed;

            await _videoCallInstance.OnCallDisconnected_Async();

            RaygunHelper.SendInBackgroundWithObject(
               ex,
               _videoCallInstance.CurrentCall
               );

        }

        /// <summary>
        /// Idempotent, like its upstream counterpart.
        /// </summary>
        private void Downstream_SetAttemptingReconnect()
        {
            if (!_downstreamReconnecting)
            {
                _downstreamReconnecting = true;
            }
        }

        #endregion

        #region HELPERS

        /// <summary>
        /// True only when both directions have reported and both are Connected; a null state
        /// returns false.
        /// </summary>
        public bool AllConnectionsConnected()
        {
            if (UpstreamConnectionState == null)
            {
                return false;
            }

            if (DownstreamConnectionState == null)
            {
                return false;
            }

            if (UpstreamConnectionState == ConnectionState.Connected &&
               DownstreamConnectionState == ConnectionState.Connected)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Voicemail calls only need the upstream direction, so downstream is ignored.
        /// </summary>
        public bool AllVoicemailConnectionsConnected()
        {
            if (UpstreamConnectionState == null)
            {
                return false;
            }

            if (UpstreamConnectionState == ConnectionState.Connected)
            {
                return true;
            }

            return false;
        }

        public bool HasRemoteClientJoined()
        {
            return _remoteClientJoined;
        }

        /// <summary>
        /// True while either direction's reconnect loop is running.
        /// </summary>
        public bool IsReconnecting()
        {
            return _downstreamReconnecting || _upstreamReconnecting;
        }

        /// <summary>
        /// Allowed only before any upstream state has arrived and while no start is in flight, so
        /// upstream is started at most once this way; later starts go through
        /// UpstreamReconnect_Async.
        /// </summary>
        public bool CanStartUpstream()
        {
            return UpstreamConnectionState == null &&
                _attemptingUpstreamConnection == false;
        }

        /// <summary>
        /// Requires the remote side's upstream to have opened, since downstream needs its
        /// connection info.
        /// </summary>
        public bool CanStartDownstream()
        {
            return _remoteConnectionOpened && _attemptingDownstreamConnection == false;
        }

        #endregion
    }
}
