/*
 * Runs one video call or video voicemail on the LiveSwitch SDK, from local camera capture to
 * teardown. The start path is a chain of callbacks. A successful media capture leads to creating
 * or joining the call on the server, then gateway registration with the returned token, then
 * channel connections, then a flow manager. ManageVideoCallFlow and ManageVideoVoicemailFlow are
 * public steppers that move CurrentCall.Status on by at most one stage per call. Every exit path
 * ends in StopInstance_Async. It stops the flow manager, timers, channels and local media, then
 * ClearInstance nulls only the parts whose stop-flag shows they stopped.
 */
using Acr.UserDialogs;
using FM.LiveSwitch;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Interfaces.VideoCalling;
using JaltaRix.Services.Api;
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Helpers;
using JaltaRix.XamarinCore.Interfaces.VideoCalling;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Interfaces.Calling;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;
using Xamarin.Forms;

namespace JaltaRix.Managers.Communication
{
    /// <summary>
    /// One instance owns a LocalCall and the managers built around it; they are created in the
    /// constructor and in StartInstance or StartVoicemailInstance, and are released piece by piece
    /// by ClearInstance.
    /// </summary>
    public class VideoCallInstance
    {
        /* Current Call & Services */
        readonly VideoCallingApiService _videoCallingApiService;
        /// <summary>
        /// The single LiveSwitch client for this instance. Requests read their ClientID from it,
        /// and it is the client passed to Register, LeaveChannel and Unregister, so it must outlive
        /// every step that uses it.
        /// </summary>
        private FM.LiveSwitch.Client _fmlsClient;

        /// <summary>
        /// Each of these four flags records whether one teardown step reported success.
        /// StopInstance_Async sets them from the step's return value, and ClearInstance only drops
        /// a manager once its flag is true.
        /// </summary>
        private bool _timersStopped = false;
        private bool _flowManagerStopped = false;
        private bool _localMediaStopped = false;
        private bool _liveswitchCallStopped = false;

        public ILiveSwitchClientImplementation CurrentCallLiveSwitchClient { get; set; }

        public IVideoCallTimersManager CurrentCallTimersManager { get; set; }

        public IVideoCallUIManager CurrentCallUIManager { get; set; }

        public IVideoCallConnectionsManager CurrentCallConnectionsManager { get; set; }

        public VideoCallFlowManager CurrentCallFlowManager { get; set; }

        public LocalCall CurrentCall { get; set; }

        /// <summary>
        /// CurrentCall is built first because its CallGuid is passed to the platform service that
        /// creates the LiveSwitch client wrapper.
        /// </summary>
        public VideoCallInstance(VideoCallParameters callParams)
        {
            CurrentCall = new LocalCall(callParams);
            CurrentCallLiveSwitchClient = DependencyService.Get<XamarinCore.Interfaces.VideoCalling.ILiveSwitchClientService>().CreateLiveSwitchClientImplementation(CurrentCall.CallGuid);

            // GetService returns null when the type is not registered, and every server request
            // below goes through this field.
            _videoCallingApiService = App.ServiceProvider.GetService<VideoCallingApiService>();

            _fmlsClient = new FM.LiveSwitch.Client(AppSettings.FMGatewayUrl, AppSettings.FMAppID, AppSettings.UserID.ToString(), AppSettings.Guid);
            // Only the Unregistered state leads to any action in the handler; the other states are
            // just logged.
            _fmlsClient.OnStateChange += LiveswitchClient_OnStateChange;
        }

        /// <summary>
        /// Returns at once: media capture and the error exits run on background tasks, so callers
        /// learn the outcome only through the UI manager.
        /// </summary>
        public void StartInstance(IVideoCallUIManager uiManager)
        {
            try
            {
                // The UI manager is assigned before the managers are built because media capture
                // reads its video container.
                CurrentCallUIManager = uiManager;
                CurrentCallTimersManager = new VideoCallTimersManager(this);
                CurrentCallConnectionsManager = new VideoCallConnectionsManager(this);
                // When calling is not allowed, media capture is never attempted and the instance
                // is stopped with the permissions error.
                if (App.VideoCallingService.CanStartVideoCall)
                {
                    Task.Run(async () =>
                    {
                        // A false result here means the capture could not be started at all; a
                        // capture that starts and then fails is handled by
                        // OnLocalMediaCaptureFailed_Async instead.
                        if (!await StartLocalMediaCapture())
                        {
                            await StopInstance_Async(true, "Call Failed", "Could not start media capture.");
                        }
                    });
                }
                else
                {
                    Task.Run(async () =>
                    {
                        await StopInstance_Async(true, "Call Failed", "Missing permissions to place call.");
                    });
                }
            }
            catch (Exception ex)
            {
                // Any exception during setup is reported and turned into a stop that shows the
                // generic start error.
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                Task.Run(async () =>
                {
                    await StopInstance_Async(true, "Call Failed", "Video Call could not be started.");
                });
            }
        }

        /// <summary>
        /// Reuses an instance whose call already went through StopInstance_Async without stopping
        /// local media, such as after a waiting-room timeout. CurrentCall and the camera are still
        /// in place in that case, and it is dereferenced just below.
        /// </summary>
        public async Task StartVoicemailInstance(IVideoCallUIManager uiManager)
        {
            try
            {
                // The flags are reset because the earlier stop set them to true; left as they
                // were, the next StopInstance_Async could skip steps or clear managers that are
                // still live.
                _timersStopped = false;
                _flowManagerStopped = false;
                _localMediaStopped = false;
                _liveswitchCallStopped = false;

                CurrentCallUIManager = uiManager;
                CurrentCallTimersManager = new VideoCallTimersManager(this);
                CurrentCallConnectionsManager = new VideoCallConnectionsManager(this);
                // CreatedVoicemail is set before the await, so a second call made while the
                // request is in flight finds it true and does nothing. Once a voicemail has been
                // created for this LocalCall, later calls only rebuild the managers.
                if (!CurrentCall.CreatedVoicemail)
                {
                    CurrentCall.CreatedVoicemail = true;
                    // The original call's ID and thread are read before CurrentCall is replaced,
                    // since the new voicemail LocalCall does not carry them.
                    var originalCallID = CurrentCall.ItemID;
                    var originalCallThread = CurrentCall.ThreadID;
                    var voicemailReq = new CreateVoicemailRequest()
                    {
                        DeviceGuid = AppSettings.Guid,
                        ClientID = CurrentCallLiveSwitchClient.ClientID(_fmlsClient),
                        OriginalCallID = originalCallID,
                        ThreadID = originalCallThread,
                    };
                    var vmResult = await _videoCallingApiService.CreateVoicemailAsync(voicemailReq);
                    if (vmResult.Success)
                    {
                        // The voicemail gets a fresh LocalCall and goes straight to gateway
                        // registration with the server's token. Media capture is not restarted
                        // here; the capture from the original call is reused.
                        CurrentCall = new LocalCall(CallType.Voicemail);
                        LogAction(VideoCallAction.PlaceVoicemail);

                        CurrentCall.ItemID = vmResult.VoicemailID;
                        CurrentCall.RegistrationToken = vmResult.Token;

                        if (!StartGatewayRegistration())
                        {
                            await StopInstance_Async(true, "Could not start voicemail", "Please check your internet connection and try again.");
                            return;
                        }
                    }
                    else
                    {
                        // The UI is given the server's error code first, then the instance is
                        // stopped with a generic connectivity message.
                        CurrentCallUIManager.OnCreateVoicemailError(vmResult.ErrorCode);
                        await StopInstance_Async(true, "Could not start voicemail", "Please check your internet connection and try again.");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// Returns true as soon as the capture promise exists, not when the camera is running. The
        /// real result arrives in the Then or Fail callback. Retries come back in through
        /// OnLocalMediaCaptureFailed_Async with the attempt number raised by one.
        /// </summary>
        private async Task<bool> StartLocalMediaCapture(int retryAttempt = 0)
        {
            try
            {
                // The failure handler only retries while the attempt is below 5, so the numbers
                // passed in run 0 to 5. That gives at most six tries, and this guard is a backstop
                // above that range.
                if (retryAttempt > 5)
                {
                    return false;
                }

                // Once LocalMediaCaptureStarted is true, a repeated start is refused, so the
                // success chain cannot run twice for one call.
                if (!HasCurrentCall() || CurrentCall.LocalMediaCaptureStarted)
                {
                    return false;
                }

                // Local media is created on the main thread because it is attached to the UI's
                // video container.
                return await Device.InvokeOnMainThreadAsync(() =>
                {
                    var localMedia = CurrentCallLiveSwitchClient.CreateLocalMedia(CurrentCallUIManager.GetVideoCallContainer());
                    if (localMedia != null)
                    {
                        localMedia
                            .Then(async (localMedia) => { await OnLocalMediaCaptureSuccess_Async(); })
                            .Fail(async (ex) => { await OnLocalMediaCaptureFailed_Async(ex, retryAttempt); });

                        return true;
                    }
                    return false;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return false;
            }
        }

        /// <summary>
        /// The stopped mark is set before the SDK call, so it stays set even when stopping throws.
        /// The return value is what StopInstance_Async stores in _localMediaStopped.
        /// </summary>
        private bool StopLocalMediaCapture()
        {
            try
            {
                CurrentCall.LocalMediaCaptureStopped = true;
                return CurrentCallLiveSwitchClient.StopLocalMedia();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return false;
            }
        }

        /// <summary>
        /// Marks the waiting room and capture as started, enables the expander setting, and then
        /// moves on to server registration, which is the next link of the start chain.
        /// </summary>
        private async Task OnLocalMediaCaptureSuccess_Async()
        {
            try
            {
                CurrentCallUIManager.SetWaitingRoomStarted();
                CurrentCall.LocalMediaCaptureStarted = true;
                CurrentCall.CallSettings.ExpanderEnabled = true;
                await StartRemoteRegistration_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// Retry trace: attempt 0 fails and tries 1, and so on until attempt 4 fails and tries 5.
        /// When attempt 5 fails, 5 &lt; 5 is false, so the call is marked failed, reported, and
        /// stopped with the local-video error.
        /// </summary>
        private async Task OnLocalMediaCaptureFailed_Async(Exception ex, int retryAttempt = 0)
        {
            if(retryAttempt < 5)
            {
                // If a retry cannot even be started, the instance stops here; the return keeps the
                // final-failure code below from also running.
                if (!await StartLocalMediaCapture(retryAttempt + 1))
                {
                    await StopInstance_Async(true, "Call Failed", "Could not start media capture.");
                }
                return;
            }
            // Only the creator owns the server-side call record, so only the creator pushes a
            // status update for it.
            if (CurrentCall.IsCallCreator)
            {
                UpdateTPVideoCallStatus();
            }
            CurrentCall.SetCallFailed();
            // Tags the exception with the handler's name before it is reported.
            ex.Data.Add("Method", "OnLocalMediaCaptureFailed_Async");
            RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
            await StopInstance_Async(true, "Call Failed", "Could not start local video capture.");
        }

        /// <summary>
        /// Registration with the gateway needs the token from the create or join response, so it
        /// only runs after that request succeeds. Both failure branches stop with the same
        /// connectivity error.
        /// </summary>
        private async Task StartRemoteRegistration_Async()
        {
            try
            {
                if (await CreateOrJoinTPVideoCallAsync())
                {
                    if (!StartGatewayRegistration())
                    {
                        await StopInstance_Async(true, "Call Failed", "Please check your internet connection and try again.");
                    }
                }
                else
                {
                    await StopInstance_Async(true, "Call Failed", "Please check your internet connection and try again.");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }

        }

        /// <summary>
        /// The creator makes a new server call for the thread; anyone else joins the call whose
        /// ItemID is already on CurrentCall.
        /// </summary>
        private async Task<bool> CreateOrJoinTPVideoCallAsync()
        {
            if (CurrentCall.IsCallCreator)
            {
                return await CreateTPVideoCall_Async();
            }
            else
            {
                return await JoinTPVideoCall_Async();
            }
        }

        private async Task<bool> CreateTPVideoCall_Async()
        {
            if (!HasCurrentCall())
            {
                return false;
            }
            var createVideoCallRequest = new CreateVideoCallRequest()
            {
                DeviceGuid = AppSettings.Guid,
                ClientID = CurrentCallLiveSwitchClient.ClientID(_fmlsClient),
                ThreadID = CurrentCall.ThreadID
            };

            // On success the server gives both the call ID and the registration token; later
            // status updates and logs use the ID, and gateway registration uses the token.
            var createResult = await _videoCallingApiService.CreateVideoCallAsync(createVideoCallRequest);
            if (createResult.Success)
            {
                CurrentCall.ItemID = createResult.VideoCallID;
                CurrentCall.RegistrationToken = createResult.Token;
                LogAction(VideoCallAction.PlaceCall);
                return true;
            }
            else
            {
                // Only local media is stopped here, and its result is not stored in
                // _localMediaStopped. The caller's StopInstance_Async therefore still runs its own
                // local-media step, and that step is what shows the error to the user.
                CurrentCallUIManager.OnCreateVideoCallError(createResult.ErrorCode, createResult.ErrorMessage);
                StopLocalMediaCapture();
                return false;
            }
        }

        private async Task<bool> JoinTPVideoCall_Async()
        {
            if (!HasCurrentCall())
            {
                return false;
            }
            var joinVideoCallRequest = new JoinVideoCallRequest()
            {
                DeviceGuid = AppSettings.Guid,
                ClientId = CurrentCallLiveSwitchClient.ClientID(_fmlsClient),
                VideoCallId = CurrentCall.ItemID
            };

            // A join only returns a token; the call ID was already known from the invitation held
            // in CurrentCall.
            var joinResult = await _videoCallingApiService.JoinVideoCallAsync(joinVideoCallRequest);
            if (joinResult.Success)
            {
                CurrentCall.RegistrationToken = joinResult.Token;
                LogAction(VideoCallAction.JoinCall);
                return true;
            }
            else
            {
                // Unlike the create path, the join error handler is awaited before local media is
                // stopped.
                await CurrentCallUIManager.OnJoinVideoCallError_Async(joinResult.ErrorCode);
                StopLocalMediaCapture();
                return false;
            }
        }

        /// <summary>
        /// Returns true when the registration promise has started, not when registration has
        /// finished. The result comes back in OnGatewayRegistrationSuccess or
        /// OnGatewayRegistrationFailed.
        /// </summary>
        private bool StartGatewayRegistration()
        {
            try
            {
                // There must be a token and no registration yet. The reconnect path in
                // LiveswitchClient_OnStateChange therefore only registers again if
                // GatewayRegistered is false at that moment.
                if (!HasCurrentCall() || string.IsNullOrEmpty(CurrentCall.RegistrationToken) || CurrentCall.GatewayRegistered)
                {
                    return false;
                }

                CurrentCallLiveSwitchClient.Register(_fmlsClient, CurrentCall.RegistrationToken)
                    .Then(async (channels) => { await OnGatewayRegistrationSuccess(channels); })
                    .Fail(async (ex) => { await OnGatewayRegistrationFailed(ex); });
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return false;
            }
        }

        /// <summary>
        /// Receives the channels the gateway joined during registration and hands them on to the
        /// connections manager.
        /// </summary>
        private async Task OnGatewayRegistrationSuccess(Channel[] channels)
        {
            try
            {
                // GatewayRegistered must be set first, because both StartConnectionManager and
                // StartVideoCallFlowManager refuse to run while it is false.
                CurrentCall.GatewayRegistered = true;
                LogAction(VideoCallAction.RegisterGateway);
                // The flow manager is only started after the connections manager has started, and
                // a failure at either step tears the instance down.
                if (StartConnectionManager(channels))
                {
                    if (!StartVideoCallFlowManager())
                    {
                        await StopInstance_Async();
                    }
                }
                else
                {
                    await StopInstance_Async();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// Teardown runs before the exception is tagged and reported, so the user sees the error
        /// without waiting on the report.
        /// </summary>
        private async Task OnGatewayRegistrationFailed(Exception ex)
        {
            if (CurrentCall.IsCallCreator)
            {
                UpdateTPVideoCallStatus();
            }
            CurrentCall.SetCallFailed();
            await StopInstance_Async(true, "Call Failed", "Please check your internet connection and try again.");
            ex.Data.Add("Method", "OnGatewayRegistrationFailed");
            RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
        }

        

        /// <summary>
        /// Raised by the SDK on the client's own thread. Apart from logging, the only action is to
        /// register again when the client drops out during an ongoing call that is in a
        /// disconnected state.
        /// </summary>
        private void LiveswitchClient_OnStateChange(FM.LiveSwitch.Client client)
        {
            switch (client.State)
            {
                case FM.LiveSwitch.ClientState.Registering:
                    {
                        FM.LiveSwitch.Log.Debug("client is registering");
                        break;
                    }
                case FM.LiveSwitch.ClientState.Registered:
                    {
                        FM.LiveSwitch.Log.Debug("client is registered");
                        break;
                    }
                case FM.LiveSwitch.ClientState.Unregistering:
                    {
                        FM.LiveSwitch.Log.Debug("client is unregistering");
                        break;
                    }
                case FM.LiveSwitch.ClientState.Unregistered:
                    {
                        FM.LiveSwitch.Log.Debug("client is unregistered");
                        // we want to try to re-register if user still has an ongoing call
                        if (HasCurrentCall() && CurrentCall.IsOngoing() && CurrentCall.HasDisconnectedStatus())
                        {
                            StartGatewayRegistration();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The channels must be set before Start is called, since they are what the manager
        /// connects over. A false result from Start is passed straight back to the registration
        /// handler.
        /// </summary>
        private bool StartConnectionManager(Channel[] channels)
        {
            try
            {
                if (!HasCurrentCall() || !CurrentCall.GatewayRegistered)
                {
                    return false;
                }

                CurrentCallConnectionsManager.SetRegisteredChannels(channels);
                return CurrentCallConnectionsManager.Start();

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return false;
            }
        }

        private bool StartVideoCallFlowManager()
        {
            try
            {
                if (!HasCurrentCall() || !CurrentCall.GatewayRegistered)
                {
                    return false;
                }

                return CreateAndStartVideoCallFlowManager();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return false;
            }
        }

        /// <summary>
        /// Returns the manager's Started flag rather than assuming success, so a Start that quietly
        /// fails to begin still makes the registration handler stop the instance.
        /// </summary>
        private bool CreateAndStartVideoCallFlowManager()
        {
            try
            {
                CurrentCallFlowManager = new VideoCallFlowManager(this);
                CurrentCallFlowManager.Start();
                return CurrentCallFlowManager.Started;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return false;
            }
        }

        /// <summary>
        /// A flow manager that was never created counts as stopped. StopInstance_Async can
        /// therefore set _flowManagerStopped to true even when the call failed before registration.
        /// </summary>
        private bool StopFlowManager()
        {
            try
            {
                if (CurrentCallFlowManager == null)
                {
                    return true;
                }
                CurrentCallFlowManager.Stop();
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return false;
            }
        }

        /// <summary>
        /// Moves a normal call on by one step. The LocalCall predicates pick the stage: new,
        /// ongoing (which splits on Disconnected), or complete. A call in none of these stages just
        /// stops the flow manager.
        /// </summary>
        public void ManageVideoCallFlow()
        {
            try
            {
                if (CurrentCall.IsNew())
                {
                    VideoCallFlow_NewCallProcess();
                }
                else if (CurrentCall.IsOngoing())
                {
                    if (CurrentCall.Disconnected)
                    {
                        VideoCallFlow_DisconnectedCallProcess();
                    }
                    else
                    {
                        VideoCallFlow_OngoingCallProcess();
                    }
                }
                else if (CurrentCall.IsComplete())
                {
                    VideoCallFlow_FinishedCallProcess();
                }
                else
                {
                    StopFlowManager();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                StopFlowManager();
            }
        }

        /// <summary>
        /// Each call moves the status on by at most one stage. For example, WaitingRoom changes to
        /// Connecting and returns, and the connection work happens on the next call.
        /// </summary>
        private void VideoCallFlow_NewCallProcess()
        {
            try
            {
                if (CurrentCall.Status == VideoCallStatus.WaitingRoom)
                {
                    // While nobody has joined, each step asks the timers manager to create and
                    // start the waiting-room timer. When that timer fires, WaitingRoom_OnTimeout
                    // ends the call.
                    if (CurrentCallConnectionsManager.HasRemoteClientJoined())
                    {
                        if (CurrentCall.IsCallCreator)
                        {
                            // Only the creator stops the waiting-room timer when the remote side
                            // joins.
                            CurrentCallTimersManager.WaitingRoomTimer_Stop();
                        }
                        CurrentCall.Status = VideoCallStatus.Connecting;
                        return;
                    }
                    else
                    {
                        CurrentCallTimersManager.CreateAndStartWaitingRoomTimer();
                        return;
                    }
                }

                if (CurrentCall.Status == VideoCallStatus.Connecting)
                {
                    // The first Connecting step only records the time; later steps measure from
                    // it.
                    if (!CurrentCall.FirstConnectionAttempt.HasValue)
                    {
                        CurrentCall.FirstConnectionAttempt = DateTime.Now;
                    }
                    else
                    {
                        var diffInSeconds = (DateTime.Now - CurrentCall.FirstConnectionAttempt.Value).TotalSeconds;
                        // For example, a stamp at t=0 and a step at t=21s gives 21 > 20. The flow
                        // manager is stopped first so that no later step races the failure
                        // handling, which then runs in the background.
                        if (diffInSeconds > 20)
                        {
                            StopFlowManager();
                            Task.Run(async () => {
                                await OnNoFirstConnection();
                            });
                            return;
                        }
                    }

                    if (CurrentCallConnectionsManager.CanStartUpstream())
                    {
                        // Upstream is started in line here, while downstream is started on a
                        // background task. Both are guarded by the manager's Can checks so
                        // repeated steps do not start them twice.
                        CurrentCallConnectionsManager.StartUpstreamConnection(false);
                    }
                    if (CurrentCallConnectionsManager.CanStartDownstream())
                    {
                        Task.Run(async () => {
                            await CurrentCallConnectionsManager.StartDownstreamConnection(false);
                        });
                    }

                    // entering either while connecting or from the timer callbacks
                    if (CurrentCallConnectionsManager.AllConnectionsConnected())
                    {
                        CurrentCall.Started = true;
                        CurrentCall.Status = VideoCallStatus.Ongoing;

                        UpdateTPVideoCallStatus();
                    }
                }
                else
                {
                    Console.WriteLine("VideoCall Status: IsNew & Status Is Not Waiting Room/Connecting");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
            }
        }

        /// <summary>
        /// Waits until both directions have reported a state. The status is then worked out again
        /// from those states, and the disconnected overlay is hidden if the call is back to
        /// Ongoing. Any exception stops the flow manager.
        /// </summary>
        private void VideoCallFlow_OngoingCallProcess()
        {
            try
            {
                if (!CurrentCallConnectionsManager.UpstreamConnectionState.HasValue || !CurrentCallConnectionsManager.DownstreamConnectionState.HasValue)
                {
                    return;
                }

                CurrentCall.UpdateStatusFromConnectionStates(CurrentCallConnectionsManager.UpstreamConnectionState.Value, CurrentCallConnectionsManager.DownstreamConnectionState.Value);
                if (CurrentCall.Status == VideoCallStatus.Ongoing)
                {
                    CurrentCallUIManager.SetDisconnectedViewHidden();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                StopFlowManager();
            }
        }

        /// <summary>
        /// With no try/catch here, an exception goes to ManageVideoCallFlow's handler, which stops
        /// the flow manager.
        /// </summary>
        private void VideoCallFlow_DisconnectedCallProcess()
        {
            // When reconnects are off, whether by a failed kickoff, an end or leave, or an earlier
            // disconnect, this step leaves the call as disconnected instead of retrying.
            if (!CurrentCall.CallSettings.AllowReconnectAttempts)
            {
                Task.Run(async () => {
                    await OnCallDisconnected_Async();
                });
                return;
            }

            // Each direction is reconnected on its own, whenever the connections manager says it
            // may attempt that direction again.
            if (CurrentCallConnectionsManager != null && CurrentCallConnectionsManager.Downstream_CanAttemptReconnect())
            {
                KickoffDownstreamReconnect();
            }
            if (CurrentCallConnectionsManager != null && CurrentCallConnectionsManager.Upstream_CanAttemptReconnect())
            {
                KickoffUpstreamReconnect();
            }

            if (!CurrentCallConnectionsManager.DownstreamConnectionState.HasValue || !CurrentCallConnectionsManager.UpstreamConnectionState.HasValue)
            {
                return;
            }

            CurrentCall.UpdateStatusFromConnectionStates(CurrentCallConnectionsManager.UpstreamConnectionState.Value, CurrentCallConnectionsManager.DownstreamConnectionState.Value);

            if (CurrentCall.Status == VideoCallStatus.Ongoing)
            {
                CurrentCallUIManager.SetDisconnectedViewHidden();
            }
            else if (CurrentCall.Status == VideoCallStatus.Connecting)
            {
                // Gives up 30 seconds after the disconnect time: at 31 s, for example, the flow
                // manager is stopped and the disconnect exit runs in the background.
                if (CurrentCall.DisconnectedWhen.HasValue)
                {
                    var diffInSeconds = (DateTime.Now - CurrentCall.DisconnectedWhen.Value).TotalSeconds;
                    if (diffInSeconds > 30)
                    {
                        StopFlowManager();
                        Task.Run(async () => {
                            await OnCallDisconnected_Async();
                        });
                        return;
                    }
                }
            }
        }

        private void VideoCallFlow_FinishedCallProcess()
        {
            StopFlowManager();
        }

        /// <summary>
        /// Acts only if the call is still in the waiting room, so a timer firing after the remote
        /// side joined does nothing.
        /// </summary>
        public async Task WaitingRoom_OnTimeout()
        {
            try
            {
                if (CurrentCall.Status != VideoCallStatus.WaitingRoom)
                {
                    return;
                }
                CurrentCall.Ended = true;
                CurrentCall.Status = VideoCallStatus.Timeout;
                if (CurrentCall.IsCallCreator)
                {
                    UpdateTPVideoCallStatus();
                    LogAction(VideoCallAction.CallTimedOut);
                }
                // With Timeout status, ExitVideoCall_Async shows the timed-out UI and stops
                // without stopping local media. CurrentCall and the camera remain for a possible
                // StartVoicemailInstance.
                await ExitVideoCall_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        public async Task WaitingRoom_OnRejected()
        {
            try
            {
                if (!HasCurrentCall())
                {
                    return;
                }
                // ExitVideoCall_Async picks its branch from whatever status
                // SetCallCoparentRejected leaves on the call.
                CurrentCall.SetCallCoparentRejected();
                await ExitVideoCall_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// The status update and log are sent only when there is connectivity; the call is
        /// abandoned locally either way.
        /// </summary>
        public async Task WaitingRoom_AbandonCall()
        {
            try
            {
                if (!HasCurrentCall())
                {
                    return;
                }
                CurrentCall.SetCallWaitingRoomAbandoned();
                if (App.HasConnectivity())
                {
                    UpdateTPVideoCallStatus();
                    LogAction(VideoCallAction.CallCancelled);
                }
                // If the status were still WaitingRoom, ExitVideoCall_Async would call this method
                // again. Its branch therefore depends on the status that
                // SetCallWaitingRoomAbandoned sets.
                await ExitVideoCall_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// The voicemail version of ManageVideoCallFlow. There is no disconnected split, because
        /// voicemail reconnect handling lives in the ongoing step.
        /// </summary>
        public void ManageVideoVoicemailFlow()
        {
            try
            {
                if (CurrentCall.IsNew())
                {
                    ManageVideoVoicemailFlow_NewCallProcess();
                }
                else if (CurrentCall.IsOngoing())
                {
                    ManageVideoVoicemailFlow_OngoingCallProcess();
                }
                else if (CurrentCall.IsComplete())
                {
                    ManageVideoVoicemailFlow_FinishedCallProcess();
                }
                else
                {
                    StopFlowManager();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                StopFlowManager();
            }
        }
        /// <summary>
        /// A voicemail has no remote party to wait for, so WaitingRoom changes to Connecting on the
        /// first step without checking for a join.
        /// </summary>
        private void ManageVideoVoicemailFlow_NewCallProcess()
        {
            try
            {
                if (CurrentCall.Status == VideoCallStatus.WaitingRoom)
                {
                    if (CurrentCall.IsCallCreator)
                    {
                        CurrentCallTimersManager.WaitingRoomTimer_Stop();
                    }
                    CurrentCall.Status = VideoCallStatus.Connecting;
                    return;
                }

                if (CurrentCall.Status == VideoCallStatus.Connecting)
                {
                    if (!CurrentCall.FirstConnectionAttempt.HasValue)
                    {
                        CurrentCall.FirstConnectionAttempt = DateTime.Now;
                    }
                    else
                    {
                        // Uses the same 20-second first-connection limit as a normal call.
                        var diffInSeconds = (DateTime.Now - CurrentCall.FirstConnectionAttempt.Value).TotalSeconds;
                        if (diffInSeconds > 20)
                        {
                            StopFlowManager();
                            Task.Run(async () => {
                                await OnNoFirstConnection();
                            });
                            return;
                        }
                    }

                    // Only the upstream direction is started; a voicemail records outgoing media
                    // and never opens a downstream connection.
                    if (CurrentCallConnectionsManager.CanStartUpstream())
                    {
                        CurrentCallConnectionsManager.StartUpstreamConnection(false);
                    }

                    // entering either while connecting or from the timer callbacks
                    if (CurrentCallConnectionsManager.AllVoicemailConnectionsConnected())
                    {
                        CurrentCall.Started = true;
                        CurrentCall.Status = VideoCallStatus.Ongoing;
                        UpdateTPVideoCallStatus();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
            }
        }

        /// <summary>
        /// The status is worked out from the upstream state alone. The method returns when upstream
        /// cannot reconnect yet. If reconnects are off, it starts the disconnect exit without
        /// waiting on it; otherwise it starts an upstream reconnect.
        /// </summary>
        private void ManageVideoVoicemailFlow_OngoingCallProcess()
        {
            CurrentCall.UpdateVoicemailStatusFromConnectionStates(CurrentCallConnectionsManager.UpstreamConnectionState.Value);

            if (CurrentCallConnectionsManager != null && !CurrentCallConnectionsManager.Upstream_CanAttemptReconnect())
            {
                return;
            }

            if (CurrentCallConnectionsManager != null && !CurrentCall.CallSettings.AllowReconnectAttempts)
            {
                OnCallDisconnected_Async();
                return;
            }

            KickoffUpstreamReconnect();
        }

        private void ManageVideoVoicemailFlow_FinishedCallProcess()
        {
            StopFlowManager();
        }


        /// <summary>
        /// Returns the new flipped state, or null when the SDK call throws. In that case the flag
        /// is not toggled, because the toggle comes after the SDK call.
        /// </summary>
        public bool? FlipCameraInput()
        {
            try
            {
                if (!CurrentCall.CallSettings.CameraFlipped)
                {
                    // flip the camera
                    CurrentCallLiveSwitchClient.ToggleCameraInputSource(0);
                    LogAction(VideoCallAction.FlipCameraToBack);
                }
                else
                {
                    // unflip the camera
                    CurrentCallLiveSwitchClient.ToggleCameraInputSource(1);
                    LogAction(VideoCallAction.FlipCameraToFront);
                }
                CurrentCall.CallSettings.CameraFlipped = !CurrentCall.CallSettings.CameraFlipped;
                return CurrentCall.CallSettings.CameraFlipped;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return null;
            }
        }

        /// <summary>
        /// Passes updateValue true, so the stored VideoDisabled setting follows the change once the
        /// SDK confirms it.
        /// </summary>
        public bool Call_ToggleVideoBlocked()
        {
            return Call_SetVideoBlocked(!CurrentCall.CallSettings.VideoDisabled, true);
        }

        /// <summary>
        /// The return value is VideoDisabled as stored when this method returns. It may not yet
        /// reflect the request, because the stored setting is only changed in the success callback,
        /// and only when updateValue is true.
        /// </summary>
        public bool Call_SetVideoBlocked(bool blocked, bool updateValue = false)
        {
            CurrentCallLiveSwitchClient.SetVideoDisabled(blocked)
                .Then(obj => { Call_OnSetVideoBlock(blocked, updateValue); })
                .Fail(e =>
                {
                    // On failure the UI is put back to the stored setting, undoing any optimistic
                    // change to the view.
                    CurrentCallUIManager.SetLocalVideoBlocked(CurrentCall.CallSettings.VideoDisabled);
                    RaygunHelper.SendInBackground(e);
                });
            return CurrentCall.CallSettings.VideoDisabled;
        }

        /// <summary>
        /// Runs after the SDK confirms the change. It updates the UI, tells the other side over the
        /// channel, logs the action, and stores the setting only when asked.
        /// </summary>
        public void Call_OnSetVideoBlock(bool blocked, bool updateValue = false)
        {
            CurrentCallUIManager.SetLocalVideoBlocked(blocked);

            if (blocked)
            {
                // Data holds the flag as text ("True" or "False") alongside the action, for the
                // remote side to read.
                var messageData = JsonConvert.SerializeObject(new VideoCallActionMessage()
                {
                    UserID = AppSettings.UserID,
                    Action = VideoCallAction.VideoBlocked,
                    Data = $"{blocked}"
                });
                CurrentCallConnectionsManager.Channel_SendMessage(messageData);
                LogAction(VideoCallAction.VideoBlocked);
            }
            else
            {
                var messageData = JsonConvert.SerializeObject(new VideoCallActionMessage()
                {
                    UserID = AppSettings.UserID,
                    Action = VideoCallAction.VideoUnblocked,
                    Data = $"{blocked}"
                });
                CurrentCallConnectionsManager.Channel_SendMessage(messageData);
                LogAction(VideoCallAction.VideoUnblocked);
            }

            if (updateValue)
            {
                CurrentCall.CallSettings.VideoDisabled = blocked;
            }
        }

        public bool Call_ToggleAudioMute()
        {
            return Call_SetAudioMute(!CurrentCall.CallSettings.AudioMuted, true);
        }

        /// <summary>
        /// Works like Call_SetVideoBlocked, except that a failure is only reported and the UI is
        /// left unchanged.
        /// </summary>
        public bool Call_SetAudioMute(bool muted, bool updateValue = false)
        {
            CurrentCallLiveSwitchClient.SetAudioMuted(muted)
                .Then(obj => { Call_OnSetAudioMute(muted, updateValue); })
                .Fail(RaygunHelper.SendInBackground);
            return CurrentCall.CallSettings.AudioMuted;
        }

        /// <summary>
        /// One message shape serves both mute and unmute; the action field and the "True"/"False"
        /// data tell them apart.
        /// </summary>
        public void Call_OnSetAudioMute(bool muted, bool updateValue = false)
        {
            CurrentCallUIManager.SetAudioMutedButtonState(muted);

            // send local mute messageData
            var messageData = JsonConvert.SerializeObject(new VideoCallActionMessage()
            {
                UserID = AppSettings.UserID,
                Action = muted ? VideoCallAction.AudioMuted : VideoCallAction.AudioUnmuted,
                Data = $"{muted}"
            });
            CurrentCallConnectionsManager.Channel_SendMessage(messageData);
            LogAction(muted ? VideoCallAction.AudioMuted : VideoCallAction.AudioUnmuted);

            if (updateValue)
            {
                CurrentCall.CallSettings.AudioMuted = muted;
            }
        }

        /// <summary>
        /// Called from the disconnected flow step. Reconnects are only started for an ongoing call;
        /// in any other state reconnects are turned off, which makes the next disconnected step
        /// leave the call.
        /// </summary>
        public void KickoffDownstreamReconnect()
        {
            try
            {
                if (!HasCurrentCall())
                {
                    return;
                }
                if (CurrentCall.IsOngoing())
                {
                    // putting this on its own should make it clear that "hey wait your video isn't available"
                    CurrentCallUIManager.SetDisconnectedViewVisible();
                    // Remote media is stopped before the downstream reconnect starts at attempt 0,
                    // so the old stream is not left showing.
                    CurrentCallLiveSwitchClient.StopRemoteMedia();
                    Task.Run(async () => {
                        await CurrentCallConnectionsManager.DownstreamReconnect_Async(0);
                    });
                }
                else
                {
                    CurrentCall.CallSettings.AllowReconnectAttempts = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                CurrentCall.CallSettings.AllowReconnectAttempts = false;
            }
        }

        /// <summary>
        /// Same as the downstream version, except that remote media is left running because only
        /// the outgoing side is reconnected.
        /// </summary>
        public void KickoffUpstreamReconnect()
        {
            try
            {
                if (!HasCurrentCall())
                {
                    return;
                }
                if (CurrentCall.IsOngoing())
                {
                    CurrentCallUIManager.SetDisconnectedViewVisible();
                    Task.Run(async () => {
                        await CurrentCallConnectionsManager.UpstreamReconnect_Async(0);
                    });
                }
                else
                {
                    CurrentCall.CallSettings.AllowReconnectAttempts = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                CurrentCall.CallSettings.AllowReconnectAttempts = false;
            }
        }

        public bool HasCurrentCall()
        {
            return CurrentCall != null;
        }

        /// <summary>
        /// Chooses the exit from the call status. WaitingRoom abandons the call, Timeout and
        /// Rejected show their UI and keep local media unless forceClose is set, and Failed always
        /// stops media. Any other status leaves the call normally.
        /// </summary>
        public async Task ExitVideoCall_Async(bool forceClose = false)
        {
            try
            {
                if (!HasCurrentCall())
                {
                    return;
                }
                switch (CurrentCall.Status)
                {
                    case VideoCallStatus.WaitingRoom:
                        {
                            await WaitingRoom_AbandonCall();
                            break;
                        }
                    case VideoCallStatus.Timeout:
                        {
                            await CurrentCallUIManager.OnWaitingRoomTimedOut();
                            await StopInstance_Async(stopLocalMedia: forceClose);
                            break;
                        }
                    case VideoCallStatus.Failed:
                        {
                            await StopInstance_Async(stopLocalMedia: true);
                            break;
                        }
                    case VideoCallStatus.Rejected:
                        {
                            await CurrentCallUIManager.OnWaitingRoomDeclined();
                            await StopInstance_Async(stopLocalMedia: forceClose);
                            break;
                        }
                    default:
                        {
                            await LeaveCall_Async();
                            break;
                        }
                }
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
            }
        }

        /// <summary>
        /// Ends the call for both sides with a complete-call message. The local stop happens even
        /// when there is no connectivity or the call is not ongoing.
        /// </summary>
        public async Task EndCall_Async()
        {
            try
            {
                if (HasCurrentCall() && CurrentCall.IsOngoing())
                {
                    // only update if the status isnt alreayd disconnected to prevent rewriting 
                    if (CurrentCall.Status != VideoCallStatus.Disconnected)
                    {
                        CurrentCall.SetCallEndedAndUpdateStatus();
                    }
                    if (App.HasConnectivity())
                    {
                        if (CurrentCallConnectionsManager != null)
                        {
                            // Reconnects are turned off before the message is sent, so a flow step
                            // that runs during shutdown will not start a reconnect.
                            CurrentCall.CallSettings.AllowReconnectAttempts = false;
                            CurrentCallConnectionsManager.Channel_SendCompleteCallMessage();
                        }
                        LogAction(VideoCallAction.EndCall);
                        UpdateTPVideoCallStatus();
                    }
                }
                await StopInstance_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// Unlike EndCall_Async, this sends a leaving message rather than a complete-call message,
        /// and always updates the ended status, passing true.
        /// </summary>
        public async Task LeaveCall_Async()
        {
            try
            {
                if (HasCurrentCall() && CurrentCall.IsOngoing())
                {
                    CurrentCall.SetCallEndedAndUpdateStatus(true);
                    if (App.HasConnectivity())
                    {
                        if (CurrentCallConnectionsManager != null)
                        {
                            CurrentCallConnectionsManager.Channel_SendLeavingCallMessage();
                            CurrentCall.CallSettings.AllowReconnectAttempts = false;
                        }
                        LogAction(VideoCallAction.LeaveCall);
                        UpdateTPVideoCallStatus();
                    }
                }
                await StopInstance_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// Same path as EndCall_Async, except that the ended status is set with the force argument
        /// and there is no check for an existing Disconnected status.
        /// </summary>
        public async Task ForceEndCall_Async()
        {
            try
            {
                if (HasCurrentCall() && CurrentCall.IsOngoing())
                {
                    CurrentCall.SetCallEndedAndUpdateStatus(false, true);
                    if (App.HasConnectivity())
                    {
                        if (CurrentCallConnectionsManager != null)
                        {
                            CurrentCall.CallSettings.AllowReconnectAttempts = false;
                            CurrentCallConnectionsManager.Channel_SendCompleteCallMessage();
                        }
                        LogAction(VideoCallAction.EndCall);
                        UpdateTPVideoCallStatus();
                    }
                }
                await StopInstance_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// Runs when the 20-second first-connection limit passes. The call is marked failed only
        /// when CanEndCall allows it, and the remote side and server are told only when there is
        /// connectivity. An exception here is reported but does not stop the instance.
        /// </summary>
        public async Task OnNoFirstConnection()
        {
            try
            {
                if (CurrentCallConnectionsManager != null)
                {
                    CurrentCall.CallSettings.AllowReconnectAttempts = false;
                }

                if (CurrentCall.CanEndCall())
                {
                    CurrentCall.SetCallFailed();
                    if (App.HasConnectivity())
                    {
                        UpdateTPVideoCallStatus();
                        CurrentCallConnectionsManager?.Channel_SendCompleteCallMessage();
                        LogAction(VideoCallAction.NoFirstConnection);
                    }
                }
                await StopInstance_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
            }
        }

        /// <summary>
        /// Reconnects are turned off first so that flow steps still running do not start new ones.
        /// An ongoing call records both connection states as the reason for the disconnect before
        /// the remote side and server are told.
        /// </summary>
        public async Task OnCallDisconnected_Async()
        {
            try
            {
                if (CurrentCall.CallSettings != null)
                {
                    CurrentCall.CallSettings.AllowReconnectAttempts = false;
                }

                if (CurrentCall.IsOngoing())
                {
                    CurrentCall.SetCallDisconnected(CurrentCallConnectionsManager.UpstreamConnectionState.Value, CurrentCallConnectionsManager.DownstreamConnectionState.Value);
                    if (App.HasConnectivity())
                    {
                        CurrentCallConnectionsManager?.Channel_SendLeavingFromDisconnectMessage();
                        LogAction(VideoCallAction.DisconnectLeaveCall);
                        UpdateTPVideoCallStatus();
                    }
                }
                await StopInstance_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// Each step runs while its flag is false or its manager is still set, so a step that
        /// failed earlier is tried again on the next call. After a full stop the managers are null
        /// and the flags true, so calling again does nothing.
        /// </summary>
        public async Task StopInstance_Async(bool showError = false, string errorTitle = "", string errorMessage = "", bool stopLocalMedia = true)
        {
            try
            {
                if (!_flowManagerStopped || CurrentCallFlowManager != null)
                {
                    _flowManagerStopped = StopFlowManager();
                }

                if (!_timersStopped || CurrentCallTimersManager != null)
                {
                    // StopAllTimers' result becomes the flag, so a failed timer stop keeps the
                    // timers manager for a retry.
                    _timersStopped = CurrentCallTimersManager.StopAllTimers();
                }

                if (!_liveswitchCallStopped || CurrentCallConnectionsManager != null)
                {
                    _liveswitchCallStopped = Liveswitch_StopCall();
                }

                // The local-media step runs at most once, and the UI exit is tied to it. A stop
                // that keeps local media, as after a timeout, therefore does not call the UI's
                // completion or error exit.
                if(!_localMediaStopped && stopLocalMedia)
                {
                    _localMediaStopped = StopLocalMediaCapture();
                    if (showError)
                    {
                        await CurrentCallUIManager.ExitAndShowError(errorTitle, errorMessage);
                    }
                    else
                    {
                        await CurrentCallUIManager.OnCompleteCall_Async();
                    }
                }

                // CurrentCall is cleared only when local media was asked to stop; a stop that
                // keeps local media leaves the call for a following voicemail.
                ClearInstance(stopLocalMedia);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
            }
        }

        /// <summary>
        /// Closes the channel connections and leaves the channel before unregistering the client,
        /// then stops remote media. Returns true even when neither part exists.
        /// </summary>
        public bool Liveswitch_StopCall()
        {
            try
            {
                if (CurrentCallConnectionsManager != null)
                {
                    CurrentCallConnectionsManager.CloseChannelConnections();
                    CurrentCallConnectionsManager.LeaveChannel(_fmlsClient);
                }
                if (CurrentCallLiveSwitchClient != null)
                {
                    CurrentCallLiveSwitchClient.Unregister(_fmlsClient);
                    CurrentCallLiveSwitchClient.StopRemoteMedia();
                }

                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return false;
            }
        }

        /// <summary>
        /// Drops only those references whose stop step succeeded, leaving failed parts in place so
        /// a later StopInstance_Async can try again.
        /// </summary>
        public void ClearInstance(bool clearCurrentVideoCall)
        {
            try
            {
                if (_flowManagerStopped && CurrentCallFlowManager != null)
                {
                    CurrentCallFlowManager = null;
                }
                if (_timersStopped && CurrentCallTimersManager != null)
                {
                    CurrentCallTimersManager = null;
                }
                if (_liveswitchCallStopped && CurrentCallConnectionsManager != null)
                {
                    CurrentCallConnectionsManager = null;
                }
                if (_localMediaStopped && CurrentCallUIManager != null)
                {
                    CurrentCallUIManager = null;
                }

                if (clearCurrentVideoCall && HasCurrentCall()) CurrentCall = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
            }
        }

        /// <summary>
        /// A background log call that does not wait. It reads CurrentCall when the task runs, so a
        /// call cleared in between makes the task throw, and that exception is only reported.
        /// </summary>
        public void LogAction(VideoCallAction action)
        {
            if (!HasCurrentCall())
            {
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    var request = new LogActionRequest()
                    {
                        ItemID = CurrentCall.ItemID,
                        CallType = CurrentCall.Type,
                        Action = action,
                        Data = Enum.GetName(typeof(VideoCallAction), action)
                    };
                    await _videoCallingApiService.LogActionAsync(request);
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// Asks the server for the current status and only acts on Rejected; a failed response is
        /// ignored. When no call is left, the instance is stopped.
        /// </summary>
        public async Task CheckVideoCallStatusForUpdates()
        {
            try
            {
                if (HasCurrentCall())
                {
                    var response = await _videoCallingApiService.GetVideoCallStatusAsync(new GetItemIDRequest()
                    {
                        ItemID = CurrentCall.ItemID
                    });

                    if (!response.Success)
                    {
                        return;
                    }

                    if (response.Status == VideoCallStatus.Rejected)
                    {
                        await WaitingRoom_OnRejected();
                    }
                }
                else
                {
                    await StopInstance_Async();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                await StopInstance_Async();
            }
        }

        /// <summary>
        /// Sends whatever status CurrentCall has when the background task runs, not the status at
        /// the moment this method was called. Normal calls and voicemails go to their own
        /// endpoints, other call types send nothing, and results are discarded.
        /// </summary>
        public void UpdateTPVideoCallStatus()
        {
            Task.Run(async () =>
            {
                try
                {
                    if (!HasCurrentCall())
                    {
                        return;
                    }
                    switch (CurrentCall.Type)
                    {
                        case CallType.Call:
                            {
                                await UpdateRemoteVideoCallStatus(CurrentCall.ItemID, CurrentCall.Status);
                                break;
                            }
                        case CallType.Voicemail:
                            {
                                await UpdateRemoteVoicemailStatus(CurrentCall.ItemID, CurrentCall.Status);
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }

        /// <summary>
        /// Returns the server result, or null when the request throws.
        /// </summary>
        public async Task<UpdateVideoCallStatusResult> UpdateRemoteVideoCallStatus(int remoteCallID, VideoCallStatus status)
        {
            try
            {
                var updateVideoCallStatusRequest = new UpdateVideoCallStatusRequest()
                {
                    VideoCallId = remoteCallID,
                    NewStatus = status,
                };
                return await _videoCallingApiService.UpdateVideoCallStatusAsync(updateVideoCallStatusRequest);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return null;
            }
        }

        /// <summary>
        /// Voicemail updates are sent with the voicemail ID but come back as the same result type
        /// as call updates; null is returned on an exception.
        /// </summary>
        public async Task<UpdateVideoCallStatusResult> UpdateRemoteVoicemailStatus(int remoteCallID, VideoCallStatus status)
        {
            try
            {
                var UpdateVoicemailStatusRequest = new UpdateVoicemailStatusRequest()
                {
                    VoicemailID = remoteCallID,
                    NewStatus = status,
                };
                return await _videoCallingApiService.UpdateVoicemailStatusAsync(UpdateVoicemailStatusRequest);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackgroundWithObject(ex, CurrentCall);
                return null;
            }
        }
    }
}
