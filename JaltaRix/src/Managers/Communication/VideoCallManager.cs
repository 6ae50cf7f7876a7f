using System;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.LorlaRioCalling.Requests;
using ALRITRA.Core.DTOs.LorlaRioCalling.Results;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Models.VideoCalling;
using JaltaRix.Interfaces.VideoCalling;
using JaltaRix.Services.Api;
using JaltaRix.XamarinCore.Classes.VideoCalling.Results;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;
using ALRITRA.Core.Models.Calling;

namespace JaltaRix.Managers.Communication
{
	public class VideoCallManager
	{
		#region Vars
		
		private bool _managerTimersStopped;
		private bool _localMediaStopped;
		private bool _remoteCallStopped;

		private readonly VideoCallingApiService _videoCallingApiService;
		
		private IVideoCallUIManager _uiManager;
		private IVideoCallTimersManager _timersManager;

		#endregion

		#region Properties
		
		public IVideoCall VideoCall { get; set; }
		
		#endregion

		#region Constructors
		
		public VideoCallManager(IVideoCall videoCall)
		{
			VideoCall = videoCall;
			
			_videoCallingApiService = Startup.ServiceProvider.GetService<VideoCallingApiService>();
			
			//INFO: Note -- this is using a WeakReferenceAction so it will not hold references to objects if they are destroyed before manual unsubscription.
			//INFO:			We will remain responsible for manual unsubscription, and not relying on this.
			MessagingCenter.Subscribe<Application>(this, "RoomCompleted", async sender => await ExitVideoCall_Async(forceClose: false));
			MessagingCenter.Subscribe<Application>(this, "ParticipantConnected", sender => ParticipantConnected());
			MessagingCenter.Subscribe<Application>(this, "ParticipantDisconnected", sender => ParticipantDisconnected());
			MessagingCenter.Subscribe<Application>(this, "RoomOnVideoTrackSubscribed", sender => RoomOnVideoTrackSubscribed());
		}
		
		#endregion
		
		#region Methods
		
		#region Start & Abort

		/// <summary>
		/// Starts the Video Call Process, currently handling more roles than it should so that will be in need of an update soon
		/// </summary>
		/// <param name="uiManager"></param>
		public void StartVideoCall(IVideoCallUIManager uiManager)
		{
			try
			{
				_uiManager = uiManager;
				
				_timersManager = new VideoCallTimersManager(VideoCall);
				
				//INFO: The rest of the start process runs in the background when we 'await StartMediaCaptureAsync()', ineffecient. at best.
				JaltaRix.Services.BackgroundTaskHelper.TryRun(async () =>
				{
					var mediaCaptureStarted = await StartMediaCaptureAsync().ConfigureAwait(false);
						
					if (mediaCaptureStarted)
						await OnMediaCaptureSuccessAsync().ConfigureAwait(false);
					else
						await StopCallProcessAsync(showError: true, errorTitle: "Call Failed",
							errorMessage: "Could not start media capture.").ConfigureAwait(false);
				});
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);

				JaltaRix.Services.BackgroundTaskHelper.TryRun(async () => await StopCallProcessAsync(showError: true, errorTitle: "Call Failed",
					errorMessage: "Video Call could not be started."));
			}
		}
        
		/// <summary>
		/// Voicemail Process doesn't have a specific "StartVoicemailProcess", as of this version it will be started from the same spot as a regular call, and will
		/// follow the same process, with this being the only difference
		/// </summary>
		/// <returns></returns>
		public async Task StartVoicemailAsync() // This is technically not needed as is, simply shows the flow of information if we restructure things later
		{
			try
			{
				// CreatedVoicemail limits this to one voicemail per manager. A second call is a
				// silent no-op.
				if (!VideoCall.LocalStateInfo.CreatedVoicemail)
				{
					// The stop flags are reset because the previous call's StopCallProcessAsync
					// may have set them. Left true, a later teardown would skip stopping this
					// voicemail's timers, media and room.
					_managerTimersStopped = false;
					_remoteCallStopped = false;
					_localMediaStopped = false;
	                
					// A fresh timers manager replaces the one from the call attempt. Its timers
					// were already stopped in StopCallProcessAsync.
					_timersManager = new VideoCallTimersManager(VideoCall);

					VideoCall.LocalStateInfo.CreatedVoicemail = true;
					VideoCall.CallSettings.ExpanderEnabled = true;
	                
					VideoCall.Type = CallType.Voicemail;
					// ItemID, token and room name are cleared so CreateOrJoin starts clean. The
					// create path repopulates all three from the create-room result.
					VideoCall.ItemID = 0;
					VideoCall.RegistrationToken = string.Empty;
					VideoCall.RoomName = string.Empty;
					VideoCall.LocalStateInfo.Started = false;
					VideoCall.LocalStateInfo.Ended = false;
	                
					VideoCall.SetStatus(VideoCallStatus.VoicemailMode);

					int? temp = VideoCall.ItemID;
					temp = VideoCall.ThreadID;
	                
					await StartRemoteRegistrationAsync().ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}
		
		#endregion

		#region MediaCapture

		/// <summary>
		/// Proctors the start and restart flow if media doesn't start on the first try
		/// </summary>
		/// <param name="retryAttempt"></param>
		/// <returns></returns>
		private async Task<bool> StartMediaCaptureAsync(int retryAttempt = 0)
		{
			try
			{
				// Guard: attempts 0 through 10 are allowed, so at most 11 starts. It returns false
				// at once if media has already started, so a repeat call never starts capture
				// twice.
				if (retryAttempt > 10 || !HasCurrentCall() || VideoCall.LocalMediaInfo.LocalMediaCaptureStarted)
					return false;

				var mediaStartResult = await VideoCall.StartLocalMediaAsync().ConfigureAwait(false);
				if (mediaStartResult.Success)
				{
					return true;
				}
				else
				{
					// Attempt 10 is the last one. Its failure falls through to the error branch
					// below, not another retry.
					if (retryAttempt < 10)
					{
						//INFO: Retrying to start media
						return await StartMediaCaptureAsync(retryAttempt + 1).ConfigureAwait(false);
					}
					else
					{
						//INFO: Media capture failed to start. Marked local as 'ended' default false for normal process.
						VideoCall.LocalStateInfo.Ended = true;
						VideoCall.SetStatus(VideoCallStatus.Error);
						// Only the creator reports the error status, because only the creator owns
						// the remote record being updated.
						if (VideoCall.IsCallCreator)
							UpdateTPVideoCallStatus();

						return false;
					}
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Stops media capture without methodically stopping all other currently active process, avoid use
		/// </summary>
		/// <returns></returns>
		private async Task<bool> StopMediaCaptureAsync()
		{
			try
			{
				if (VideoCall == null)
					return true;

				if(VideoCall.LocalMediaInfo == null)
					return true;

				if (VideoCall.LocalMediaInfo.LocalMediaCaptureStopped)
					return true;
				
				var stopMediaResult = await VideoCall.StopLocalMediaAsync().ConfigureAwait(false);
				// The stopped flag is set whatever the stop result, so a failed stop is never
				// retried by this method.
				VideoCall.LocalMediaInfo.LocalMediaCaptureStopped = true;

				return stopMediaResult.Success;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Called when media starts correctly at the beginning of the process, begins the remote call registration process
		/// </summary>
		/// <returns></returns>
		private async Task OnMediaCaptureSuccessAsync()
		{
			try
			{
				// The waiting room UI is shown before the room is created, so the user sees
				// progress while the API call runs.
				_uiManager.SetWaitingRoomStarted();

				VideoCall.LocalMediaInfo.LocalMediaCaptureStarted = true;
				VideoCall.CallSettings.ExpanderEnabled = true;
				
				await StartRemoteRegistrationAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}
		
		#endregion

		#region Remote

		/// <summary>
		/// Starts the remote registration process for all versions
		/// </summary>
		/// <returns></returns>
		private async Task StartRemoteRegistrationAsync()
		{
			try
			{
				// Remote join happens only after a room token is obtained. Any failure here ends
				// the whole call process.
				if (await CreateOrJoinTPVideoCallAsync().ConfigureAwait(false))
					await OnAccessTokenCreatedAsync().ConfigureAwait(false);
				else
					await StopCallProcessAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}
		
		#endregion

		#region API

		/// <summary>
		/// Starts the create room api call if this call is for a new call, and join room api call for an existing call
		/// </summary>
		/// <returns></returns>
		private async Task<bool> CreateOrJoinTPVideoCallAsync()
		{
			try
			{
				// The creator always makes a new room. Everyone else joins by the ItemID they were
				// given, so ItemID must already be set for a joiner.
				if (VideoCall.IsCallCreator)
					return await CreateRoomAsync().ConfigureAwait(false);
				
				return await JoinRoomAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return false;
			}
		}

		/// <summary>
		/// Uses twilio api to create a video room
		/// </summary>
		/// <returns></returns>
		private async Task<bool> CreateRoomAsync()
		{
			try
			{
				var createRequest = new CreateRoomRequest()
				{
					Type = VideoCall.Type,
					ThreadID = VideoCall.ThreadID
				};

				var createResult = await _videoCallingApiService.CreateRoomAsync(createRequest).ConfigureAwait(false);
				
				if (createResult.Success)
				{
					// Creator-only fields: ItemID comes from the server here. A joiner keeps the
					// ItemID it already had.
					VideoCall.RegistrationToken = createResult.AccessToken;
					VideoCall.ItemID = createResult.ItemID;
					VideoCall.RoomName = createResult.RoomName;

					return true;
				}

				_uiManager.OnCreateRoomError(createResult.ErrorCode, createResult.ErrorMessage);

				return false;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);

				// Reports an exception to the UI with error code None, so the UI still leaves the
				// waiting state.
				_uiManager.OnCreateRoomError(CreateRoomError.None, "An exception has occured.");
				
				return false;
			}
		}

		/// <summary>
		/// Uses twilio api to join a video room
		/// </summary>
		/// <returns></returns>
		private async Task<bool> JoinRoomAsync()
		{
			try
			{
				var joinRequest = new JoinRoomRequest()
				{
					JoinVideoCallItemID = VideoCall.ItemID
				};

				var joinResult = await _videoCallingApiService.JoinRoomAsync(joinRequest).ConfigureAwait(false);
				
				if (joinResult.Success)
				{
					VideoCall.RegistrationToken = joinResult.AccessToken;
					VideoCall.RoomName = joinResult.RoomName;
					
					return true;
				}
				
				_uiManager.OnJoinRoomError(joinResult.ErrorCode, joinResult.ErrorMessage);
				
				return false;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Calls the complete room api method
		/// </summary>
		/// <returns></returns>
		private async Task<bool> CompleteRoomAsync()
		{
			try
			{
				if (HasCurrentCall() && _videoCallingApiService != null)
				{
					var request = new CompleteRoomRequest()
					{
						Type = VideoCall.Type,
						ItemID = VideoCall.ItemID
					};

					var completeRoomResult = await _videoCallingApiService.CompleteRoomAsync(request).ConfigureAwait(false);

					//INFO: Honestly nothing needs to happen if complete fails -- the room should timeout on twilio's end within a matter of minutes.
					if (completeRoomResult.Success)
						return true;
					
					return false;
				}

				return false;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}
		
		#endregion

		#region TwilioRoom

		/// <summary>
		/// Method to call all preparatory steps for joining a lorlario room
		/// </summary>
		/// <returns></returns>
		private bool JoinTwilioRoom()
		{
			try
			{
				if (!HasCurrentCall())
					return false;
				
				var joinResult = new JoinRoomLocalResult();
				
				// Audio joins without tracks; tracks are published later, once a participant is
				// present. Voicemail joins with tracks. Any other type keeps the default result.
				switch (VideoCall.Type)
				{
					case CallType.Audio:
						joinResult = VideoCall.JoinRoomWithoutTracks();
						break;
					case CallType.Voicemail:
						joinResult = VideoCall.JoinRoom();
						break;
					default:
						break;
				}

				return joinResult.Success;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		#endregion

		#region CallProcessCycle

		/// <summary>
		/// This is our OnEnable of sorts, this method winds everything down for calling, if it is for a regular call
		/// then it will also start the regular call process cycle, voicemail doesn't do this though
		/// </summary>
		/// <returns></returns>
		private async Task OnAccessTokenCreatedAsync()
		{
			try
			{
				//INFO: Join the room once we've gotten our access token
				if (JoinTwilioRoom())
				{
					switch (VideoCall.Type)
					{
						case CallType.Audio:

							//INFO: This version of a call start up the waiting room timer when join room finishes, and need to stop it when calls start
							if(VideoCall.IsCallCreator)
								_timersManager.CreateAndStartWaitingRoomTimer(WaitingRoomTimerAction, WaitingRoomTimerEndAction);

							if (StartCallProcessTimer() == false)
								await StopCallProcessAsync().ConfigureAwait(false);

							break;
						case CallType.Voicemail:
							
							//INFO: Voicemail doesn't have a specific timer, start timer to call specific function
							if (StartCallProcessTimer() == false)
								await StopCallProcessAsync().ConfigureAwait(false);

							break;
						case CallType.Text:
							await StopCallProcessAsync().ConfigureAwait(false);
							break;
						default:
							break;
					}
				}
				else
					await StopCallProcessAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Fires by messaging center subscription when a participant disconnects
		/// </summary>
		private void ParticipantDisconnected()
		{
			try
			{
				JaltaRix.Services.BackgroundTaskHelper.TryRun(async () => await OnParticipantDisconnected_Async());
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
			}
		}

		/// <summary>
		/// Fires by messaging center subscription when a participant connects
		/// </summary>
		private void ParticipantConnected()
		{
			try
			{
				// Any participant arriving while the call is None moves it to VoicemailMode.
				// NewCallProcessCycle uses this as its "someone is here" signal.
				if (VideoCall.Status == VideoCallStatus.None || VideoCall.Status == VideoCallStatus.VoicemailMode)
					VideoCall.Status = VideoCallStatus.VoicemailMode;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
			}
		}

		/// <summary>
		/// Fires by messaging center subscription when room subscribes to a video track
		/// </summary>
		private void RoomOnVideoTrackSubscribed()
		{
			try
			{
				// Remote media is started only once the call is Ongoing. Before that,
				// NewCallProcessCycle starts it when it sees remote tracks.
				if (VideoCall != null && VideoCall.Status == VideoCallStatus.Ongoing && VideoCall.RoomManager != null && VideoCall.RoomManager.HasRemoteVideoTracks())
				{
					JaltaRix.Services.BackgroundTaskHelper.TryRun(async () => await VideoCall.StartRemoteMediaAsync());
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		/// <summary>
		/// Our active poller thsat determines what steps to proccess and when based on the status of the call
		/// </summary>
		/// <returns></returns>
		private bool StartCallProcessTimer()
		{
			try
			{
				if (!HasCurrentCall())
					return false;

				switch (VideoCall.Type)
				{
					case CallType.Audio:
						//INFO: Create and start a repeating timer action on ios/android
						_timersManager.CreateAndStartCallProcessTimer(VideoCallProcessCycle);
						break;
					case CallType.Voicemail:
						_timersManager.CreateAndStartCallProcessTimer(VoicemailProcessCycle);
						break;
					default:
						break;
				}

				return true;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Called form a 'CallProcessTimer', and contains the decision tree for what to be doing through the call from it's starting of the
		/// call process to the detection that a call is complete
		/// </summary>
		/// <returns></returns>
		public bool VideoCallProcessCycle()
		{
			try
			{
				if (VideoCall == null)
				{
					return false;
				}

				// Cycle functions return false on error or once the call is past ongoing. The
				// timers manager is expected to use the bool to decide whether to keep ticking.
				if (VideoCall.IsNew())
				{
					return NewCallProcessCycle();
				}
				else if (VideoCall.IsOngoing())
				{
					return OngoingCallProcessCycle();
				}
				else
				{
					//INFO: Hit this case once someone joins a call.
					VideoCall.IsComplete();
					return false;
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Call process steps and decisions while a call is identified as new
		/// </summary>
		/// <returns></returns>
		private bool NewCallProcessCycle()
		{
			try
			{
				//INFO: Once participant(s) are connected, lock the call in
				if (VideoCall.Status == VideoCallStatus.VoicemailMode)
				{
					//INFO: Stop the in Waiting Room Timer
					if (VideoCall.IsCallCreator)
						_timersManager.WaitingRoomTimer_Stop();

					if (!VideoCall.LocalConnectionInfo.PublishedAudioTrack &&
					    !VideoCall.LocalConnectionInfo.PublishedAudioTrack)
					{
						VideoCall.PublishTracksToRoom();
					}

					// Runs on every tick until the call goes Ongoing, so remote media may be
					// requested several times.
					if (VideoCall != null && VideoCall.RoomManager != null &&
					    VideoCall.RoomManager.HasRemoteVideoTracks())
					{
						JaltaRix.Services.BackgroundTaskHelper.TryRun(async () => await VideoCall.StartRemoteMediaAsync());
					}

					// The call goes Ongoing only when both tracks are published and every
					// connection is up. Until then this whole block repeats each tick.
					if (VideoCall.LocalConnectionInfo.PublishedVideoTrack &&
					    VideoCall.LocalConnectionInfo.PublishedAudioTrack &&
					    VideoCall.RoomManager.AllConnectionsConnected())
					{
						//INFO: Call has officially started, handling 'UI' and timers related from this point forward
						VideoCall.LocalStateInfo.Started = true;
						VideoCall.Status = VideoCallStatus.Ongoing;
						// The status is pushed to the server right after it changes to Ongoing, so
						// the server sees the start.
						UpdateTPVideoCallStatus();

						//INFO: Set timer that updates UI, start timer
						_timersManager.CreateAndStartStopwatchTimer(BackgroundUpdateCallTimer);

						//INFO: User creating the call can set maximum call length
						if(VideoCall.IsCallCreator)
						{
							// The first callback ends the call when the length limit is hit. The
							// second warns the UI 30 seconds before that.
							_timersManager.CreateAndStartCallLengthTimer(
								//INFO: Call Length Exceeded
								() => JaltaRix.Services.BackgroundTaskHelper.TryRun(async () => await ForceEndCall_Async()), 
								//INFO: 30 Second Warning
								_uiManager.OnCallBalanceWarning);
						}

						_uiManager.OnMidcallState();
					}
				}

				return true;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Call process steps and decisions while a call is identified as ongoing
		/// </summary>
		/// <returns></returns>
		private bool OngoingCallProcessCycle()
		{
			try
			{
				return true;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}
		
		/// <summary>
		/// Ran when the waiting room timer ends, marks the call as timed out if nobody has answered
		/// </summary>
		/// <returns></returns>
		public async Task WaitingRoomTimeoutAsync()
		{
			try
			{
				// Only a call still in None can time out. Any participant, decline or abandon has
				// already changed the status.
				if (VideoCall.Status != VideoCallStatus.None)
					return;
				
				//INFO: This used to be in 'onWaitingRoomStateDefault'
				VideoCall.LocalStateInfo.Ended = true;
				VideoCall.Status = VideoCallStatus.TimeOut;
					
				if(VideoCall.IsCallCreator)
					await UpdateCallAsync(VideoCallAction.timeout);
				
				await ExitVideoCall_Async().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}
		
		/// <summary>
		/// Fires by Messaging Center (Observer Pattern) to stop the call
		/// </summary>
		/// <returns></returns>
		public async Task WaitingRoomRejectedAsync()
		{
			try
			{
				if (!HasCurrentCall())
					return;
				
				// Ended and Declined are set first so ExitVideoCall takes its Declined branch.
				VideoCall.LocalStateInfo.Ended = true;
				VideoCall.SetStatus(VideoCallStatus.Declined);
					
				//INFO: Should test the logic in this order, but as written - ExitVideoCall calls callprocessstop which stops timers / manager
				//INFO: just trying to get these calls to stop locally for now

				await ExitVideoCall_Async().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}
		
		/// <summary>
		/// Fires by Messaging Center (Observer Pattern) to stop the call
		/// </summary>
		/// <returns></returns>
		public async Task WaitingRoomAbandonCallAsync()
		{
			try
			{
				if (!HasCurrentCall())
					return;
				
				VideoCall.LocalStateInfo.Ended = true;
				VideoCall.SetStatus(VideoCallStatus.Abandonned);

				//INFO :Updated -- No need to wait for the remote server to respond when on a call with no connectivity, just exit room
				if(App.HasConnectivity())
					await UpdateCallAsync(VideoCallAction.abandon);
				
				//INFO: Should test the logic in this order, but as written - ExitVideoCall calls callprocessstop which stops timers / manager
				//INFO: just trying to get these calls to stop locally for now

				await ExitVideoCall_Async().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Checks certain situations and 'increments' the state of the call, and if it finds a situation that needs to exit the call it will also do that
		/// </summary>
		/// <returns></returns>
		public bool VoicemailProcessCycle()
		{
			try
			{
				if (VideoCall == null)
				{
					return false;
				}
				if (VideoCall.IsNew())
				{
					return NewVoicemailProcessCycle();
				}
				else if (VideoCall.IsOngoing())
				{
					return ManageVideoVoicemailFlow_OngoingCallProcess();
				}
				else
				{
					//INFO: Hit this case once someone joins a call.
					VideoCall.IsComplete();
					return false;
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Called from the flow inside 'callProcessCycle', most likely will be expanded on as we encounter situations where the call state needs to be changed, and we determine those situations to be good ones to stop the state
		/// from being changed so the call wraps up immediately
		/// </summary>
		/// <returns></returns>
		private bool NewVoicemailProcessCycle()
		{
			try
			{
				//INFO: Once participant(s) are connected, lock the call in
				if (VideoCall.Status == VideoCallStatus.VoicemailMode && VideoCall.RoomManager.LocalTracksPublished())
				{
					//INFO: Call has officially started, handling 'UI' and timers related
					VideoCall.LocalStateInfo.Started = true;
					VideoCall.Status = VideoCallStatus.Ongoing;
					UpdateTPVideoCallStatus();

					_timersManager.CreateAndStartStopwatchTimer(BackgroundUpdateCallTimer);

					//INFO: User creating the call can set maximum call length
					if (VideoCall.IsCallCreator)
					{
						_timersManager.CreateAndStartCallLengthTimer(
							//INFO: Call Length Exceeded
							() => JaltaRix.Services.BackgroundTaskHelper.TryRun(async () => await ForceEndCall_Async()),
							//INFO: 30 Second Warning
							_uiManager.OnCallBalanceWarning);
					}

					_uiManager.OnMidcallState();
				}

				return true;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Called from the flow inside 'callProcessCycle', most likely will be expanded on as we encounter situations where the call state needs to be changed, and we determine those situations to be good ones to stop the state
		/// from being changed so the call wraps up immediately
		/// </summary>
		/// <returns></returns>
		private bool ManageVideoVoicemailFlow_OngoingCallProcess()
		{
			return true;
		}
		
		#endregion

		#region UI Methods

		/// <summary>
		/// Flips video camera between front and back cameras
		/// </summary>
		/// <returns>A nullable bool with the current status of whether the front camera is in use (true for using front camera, false otherwise)</returns>
		public bool? FlipCameraInput()
		{
			try
			{
				if (!VideoCall.CallSettings.UsingFrontCamera)
				{
					VideoCall.Client.SetFrontCamera();
					VideoCall.LayoutManager.SetLocalVideoViewMirror(mirror: true);
					LogAction(VideoCallAction.flipfront);
				}
				else
				{
					VideoCall.Client.SetBackCamera();
					VideoCall.LayoutManager.SetLocalVideoViewMirror(mirror: false);
					LogAction(VideoCallAction.flipback);
				}

				// The setting flips after the camera call, so it matches the camera now in use. An
				// exception leaves the setting unchanged and returns null.
				VideoCall.CallSettings.UsingFrontCamera = !VideoCall.CallSettings.UsingFrontCamera;
				return VideoCall.CallSettings.UsingFrontCamera;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return null;
			}
		}

		/// <summary>
		/// Basically just toggles between performing a correct "disable" or 'enable' on video
		/// </summary>
		/// <returns></returns>
		public async Task<bool> ToggleVideoMuteAsync()
		{
			return await SetVideoEnabledAsync(!VideoCall.CallSettings.VideoEnabled, updateValue: true);
		}

		/// <summary>
		/// resets the video mute button to the value chosen
		/// </summary>
		/// <returns></returns>
		public async Task<bool> ResetVideoMuteToChosenValueAsync()
		{
			return await SetVideoEnabledAsync(VideoCall.CallSettings.VideoEnabled, updateValue: true, bypassLogging: true);
		}

		/// <summary>
		/// Sets video mute status to true/false, can update the central value of video and log the action taken
		/// </summary>
		/// <param name="enabled">True to set video enabled, false to turn it off</param>
		/// <param name="updateValue">Determines if stored setting for whether to mute video or not is also changed</param>
		/// <param name="bypassLogging">Determines if the action is logged externally</param>
		/// <returns>'VideoEnabled', or false if the video could not be changed</returns>
		public async Task<bool> SetVideoEnabledAsync(bool enabled, bool updateValue = true, bool bypassLogging = false)
		{
			//INFO: 'enabled' is the desired direction for mute, 'EnableLocalVideo(true)' unmutes video
			if (await VideoCall.EnableLocalVideoAsync(enabled).ConfigureAwait(false))
			{
				_uiManager.SetLocalVideoEnabled(enabled);
				
				if (!bypassLogging)
				{
					if (enabled)
						LogAction(VideoCallAction.videoEnabled);
					else
						LogAction(VideoCallAction.videoDisabled);
				}

				if (updateValue)
					VideoCall.CallSettings.VideoEnabled = enabled;

				// With updateValue false this returns the stored setting, which may differ from
				// what was just applied.
				return VideoCall.CallSettings.VideoEnabled;
			}

			return false;
		}

		/// <summary>
		/// Basically just toggles between performing a correct "disable" or 'enable' on audio
		/// </summary>
		/// <returns></returns>
		public bool ToggleAudioMute()
		{
			return SetAudioEnabled(!VideoCall.CallSettings.AudioEnabled, updateValue: true);
		}

		/// <summary>
		/// resets the audio mute button to the value chosen
		/// </summary>
		/// <returns></returns>
		public bool ResetAudioMuteToChosenValue()
		{
			return SetAudioEnabled(VideoCall.CallSettings.AudioEnabled, updateValue: true, bypassLogging: true);
		}

		/// <summary>
		/// Sets audio mute status to true/false, can update the central value of audio and log the action taken
		/// </summary>
		/// <param name="enabled">True to set audio enabled, false to turn it off</param>
		/// <param name="updateValue">Determines if stored setting for whether to mute audio or not is also changed</param>
		/// <param name="bypassLogging">Determines if the action is logged externally</param>
		/// <returns>'AudioEnabled'</returns>
		public bool SetAudioEnabled(bool enabled, bool updateValue = false, bool bypassLogging = false)
		{
			//INFO: 'enabled' is the desired direction for mute, normally 'EnableLocalAudio(true)' unmutes audio
			VideoCall.EnableLocalAudioAsync(enabled);
			_uiManager.SetAudioMutedButtonState(!enabled);
			
			if (!bypassLogging)
			{
				if (enabled)
					LogAction(VideoCallAction.audioEnabled);
				else
					LogAction(VideoCallAction.audioDisabled);
			}

			if (updateValue)
				VideoCall.CallSettings.AudioEnabled = enabled;

			return VideoCall.CallSettings.AudioEnabled;
		}
		
		#endregion

		#region TimerActions

		private void WaitingRoomTimerAction()
		{
			JaltaRix.Services.BackgroundTaskHelper.TryRun(async () => await CheckVideoCallStatusForUpdates());
		}

		private void WaitingRoomTimerEndAction()
		{
			JaltaRix.Services.BackgroundTaskHelper.TryRun(async () => await WaitingRoomTimeoutAsync());
		}
		
		/// <summary>
		/// Called from the stopwatch timer to update the UI
		/// </summary>
		/// <param name="value"></param>
		private void BackgroundUpdateCallTimer(string value)
		{
			try
			{
				_uiManager.OnCallLengthTimerUpdate(value);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		#endregion

		#region Private Calling

		/// <summary>
		/// Checks to make sure call is currently present
		/// </summary>
		/// <returns></returns>
		public bool HasCurrentCall()
		{
			return VideoCall != null;
		}

		public async Task ExitVideoCall_Async(bool forceClose = false)
		{
			try
			{
				//INFO: Call should be cleared and delegated to background task in this case 
				if (!HasCurrentCall())
					return;

				//INFO: If we're leaving before call has started
				switch (VideoCall.Status)
				{
					//INFO: The initial case of hitting go back without the call doing anything.
					case VideoCallStatus.None:
						// Leaving in None is treated as an abandon. That method sets Abandonned
						// and re-enters here, hitting the Abandonned branch.
						await WaitingRoomAbandonCallAsync().ConfigureAwait(false);
						break;
					
					//INFO: Call made and never answered
					case VideoCallStatus.TimeOut:
						await _uiManager.OnWaitingRoomTimedOut().ConfigureAwait(false);
						// true keeps the page for the voicemail option. Local media stays running
						// and the instance is not cleared.
						await StopCallProcessAsync(true).ConfigureAwait(false);
						break;
					
					//INFO: Caller changed their mind
					case VideoCallStatus.Abandonned:
						await StopCallProcessAsync();
						break;
					
					//INFO: Called party hit decline
					case VideoCallStatus.Declined:
						await _uiManager.OnWaitingRoomDeclined().ConfigureAwait(false);
						await StopCallProcessAsync(true).ConfigureAwait(false);
						break;
					
					//INFO: Call had already started
					default:
						await LeaveCall_Async().ConfigureAwait(false);
						break;
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
			}
		}

		/// <summary>
		/// Complete a call normally in process, basically when someone normally hits exit call button
		/// </summary>
		/// <returns></returns>
		public async Task EndCall_Async()
		{
			try
			{
				if (HasCurrentCall())
				{
					VideoCall.LocalStateInfo.Ended = true;

					// The creator ends as Completed, the other side as Ignored.
					var status = VideoCall.IsCallCreator ? VideoCallStatus.Completed : VideoCallStatus.Ignored;
					VideoCall.SetStatus(status);

					//INFO :Updated -- No need to wait for the remote server to respond when on a call with no connectivity, just exit room
					if (App.HasConnectivity())
					{
						await UpdateCallAsync(VideoCallAction.endcall);
						await CompleteRoomAsync().ConfigureAwait(false);
					}
				}

				await StopCallProcessAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}
		
		/// <summary>
		/// A function to leave the call in normal operation, basically games out as a participant leaving the call intentionally
		/// </summary>
		/// <returns></returns>
		public async Task LeaveCall_Async()
		{
			try
			{
				// Leaving sends no status update, only a log. The room is completed only if the
				// call was ongoing.
				if (HasCurrentCall() && VideoCall.IsOngoing())
				{
					VideoCall.LocalStateInfo.Ended = true;

					//INFO :Updated -- No need to wait for the remote server to respond when on a call with no connectivity, just exit room
					if (App.HasConnectivity())
					{
						LogAction(VideoCallAction.leave);
						await CompleteRoomAsync().ConfigureAwait(false);
					}
				}

				await StopCallProcessAsync();
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}
		
		/// <summary>
		/// Same as complete call, but with the call process cleanup funcs
		/// </summary>
		/// <returns></returns>
		public async Task ForceEndCall_Async()
		{
			try
			{
				if (HasCurrentCall() && VideoCall.IsOngoing())
				{
					VideoCall.LocalStateInfo.Ended = true;

					//INFO :Updated -- No need to wait for the remote server to respond when on a call with no connectivity, just exit room
					if (App.HasConnectivity())
					{
						await UpdateCallAsync(VideoCallAction.endcall);
						await CompleteRoomAsync().ConfigureAwait(false);
					}
				}

				await StopCallProcessAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Intercepted observer of "ParticipantDisconnected" event call from twilio
		/// </summary>
		/// <returns></returns>
		public async Task OnParticipantDisconnected_Async()
		{
			try
			{
				// Reconnect attempts are turned off first, so a dropped participant ends the call
				// rather than retrying.
				if (VideoCall.CallSettings != null)
				{
					//INFO: Prevent 'ReconnectAttempts' from being attempted
					VideoCall.CallSettings.AllowReconnectAttempts = false;
				}

				if (VideoCall.IsOngoing())
				{
					VideoCall.LocalStateInfo.Ended = true;
					
					// The status mirrors EndCall_Async but marks the remote side as the one that
					// ended.
					var status = VideoCall.IsCallCreator ? VideoCallStatus.RemoteCompleted : VideoCallStatus.RemoteIgnored;
					VideoCall.SetStatus(status);

					//INFO :Updated -- No need to wait for the remote server to respond when on a call with no connectivity, just exit room
					if (App.HasConnectivity())
					{
						await UpdateCallAsync(VideoCallAction.dropconnection);
						await CompleteRoomAsync().ConfigureAwait(false);
					}
				}

				await StopCallProcessAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}
		
		#endregion

		#region Call Exit

		/// <summary>
		/// Stops media, timers and the room, then completes the call on the UI and clears the instance
		/// </summary>
		/// <returns></returns>
		public async Task StopCallProcessAsync(bool showVoicemailOption = false, bool showError = false, string errorTitle = "", string errorMessage = "")
		{
			// Teardown order: local media (skipped when staying for voicemail), timers, remote
			// media, room. Each step is guarded by its own flag, so a retry only redoes the steps
			// that have not yet succeeded.
			try
			{
				var uiManager = _uiManager;
				bool timersWereStopped = _managerTimersStopped;
				bool roomWasStopped = _remoteCallStopped;

				if (!showVoicemailOption)
					await StopLocalMediaAsync();

				bool timersStopped = await StopTimersIfPossibleAsync().ConfigureAwait(false);

				bool remoteMediaStopped = await StopRemoteMediaAsync().ConfigureAwait(false);

				bool roomStopped = await LeaveRoomAsync().ConfigureAwait(false);

				if(timersStopped && remoteMediaStopped && roomStopped)
				{
					//INFO: This is primarily for a voicemail, the call doesn't leave the active call page state, we want to stay here in case we swap to the other call button
					if (!showVoicemailOption)
					{
						if(_uiManager != null)
							await _uiManager.OnCompleteCall_Async().ConfigureAwait(false);
						
						ClearInstance();
					}
				}
				else if (_managerTimersStopped != timersWereStopped || _remoteCallStopped != roomWasStopped)
				{
					// Recurses while a pass newly stops the timers or leaves the room. Steps that
					// already succeeded return true at once through their flags, so only the
					// failing step repeats. A pass with no new progress ends the retries, and the
					// error, if any, is shown once below.
					await StopCallProcessAsync(showVoicemailOption, false, errorTitle, errorMessage);
				}

				// The error is shown after the cleanup branch, so it also runs when
				// showVoicemailOption kept the page open. The UI manager captured at the start is
				// used, since ClearInstance may have nulled _uiManager by then.
				if(showError)
					await uiManager.ExitAndShowError(errorTitle, errorMessage).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
			}
		}

		/// <summary>
		/// Stops timers
		/// </summary>
		/// <returns></returns>
		public async Task<bool> StopTimersIfPossibleAsync()
		{
			try
			{
				if (_managerTimersStopped)
				{
					return true;
				}

				if(_timersManager != null)
				{
					if (_timersManager.StopCallTimers())
					{
						_managerTimersStopped = true;
						return true;
					}

					return false;
				}

				return false;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
				return false;
			}
		}

		/// <summary>
		/// Stops remote media
		/// </summary>
		/// <returns></returns>
		public async Task<bool> StopRemoteMediaAsync()
		{
			try
			{
				if (VideoCall == null)
				{
					return true;
				}
				
				// Only Audio calls start remote media, so any other type has nothing to stop.
				if (VideoCall.Type != CallType.Audio)
					return true;
				
				var mediaResult = await VideoCall.StopRemoteMediaAsync().ConfigureAwait(false);

				return mediaResult.Success;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Stops local media
		/// </summary>
		/// <returns></returns>
		public async Task<bool> StopLocalMediaAsync()
		{
			try
			{
				if (_localMediaStopped)
					return true;
				
				var stopMedia = await StopMediaCaptureAsync().ConfigureAwait(false);
				// _localMediaStopped mirrors the stop result. A false result lets a later
				// StopCallProcessAsync attempt it again, but StopMediaCaptureAsync will have
				// already marked capture stopped.
				_localMediaStopped = stopMedia;
				return _localMediaStopped;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}

		/// <summary>
		/// Leaves current call
		/// </summary>
		/// <returns></returns>
		public async Task<bool> LeaveRoomAsync()
		{
			try
			{
				if (_remoteCallStopped)
					return true;

				if (VideoCall != null)
				{
					// True only after a successful leave. A failure lets the retry in
					// StopCallProcessAsync try again.
					_remoteCallStopped = await VideoCall.LeaveRoomAsync();
					return _remoteCallStopped;
				}

				return true;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return false;
			}
		}
		
		/// <summary>
		/// When Manager is cleared, unsubscribes message center subscriptions, and sets timers and call to null after stopping if we haven't already
		/// </summary>
		public void ClearInstance()
		{
			try
			{
				//INFO: Keeping these 4
				MessagingCenter.Unsubscribe<Application>(this, "RoomCompleted");
				MessagingCenter.Unsubscribe<Application>(this, "ParticipantConnected");
				MessagingCenter.Unsubscribe<Application>(this, "ParticipantDisconnected");
				MessagingCenter.Unsubscribe<Application>(this, "RoomOnVideoTrackSubscribed");

				//INFO: at point timers should be all good and stopped
				if (_managerTimersStopped && _timersManager != null)
					_timersManager = null;

				//INFO: at this point ui view should be all good and stopped
				if (_localMediaStopped && _uiManager != null)
					_uiManager = null;

				if (HasCurrentCall())
					VideoCall = null;
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
			}
		}

		#endregion
		
		#region Log / Update

		/// <summary>
		/// Logs an action to team talk calling logs tables
		/// </summary>
		/// <param name="action"></param>
		public void LogAction(VideoCallAction action)
		{
			if (!HasCurrentCall())
				return;
			
			JaltaRix.Services.BackgroundTaskHelper.TryRun(async () =>
			{
				try
				{
					var request = new LogActionRequest()
					{
						ItemID = VideoCall.ItemID,
						CallType = VideoCall.Type,
						Action = action,
						Data = Enum.GetName(typeof(VideoCallAction), action)
					};
		
					await _videoCallingApiService.LogActionAsync(request).ConfigureAwait(false);
				}
				catch (Exception e)
				{
					RaygunHelper.SendInBackground(e);
				}
			});
		}

		/// <summary>
		/// The OnTick for a waiting room timer, will call out to the remote server to see if the status of the call we're waiting on
		/// has been changed
		/// </summary>
		/// <returns></returns>
		public async Task CheckVideoCallStatusForUpdates()
		{
			try
			{
				if (HasCurrentCall())
				{
					var request = new GetItemIDRequest()
					{
						ItemID = VideoCall.ItemID
					};

					var result = await _videoCallingApiService.GetVideoCallStatusAsync(request).ConfigureAwait(false);
					
					if (result.Success)
					{
						// Only Declined is acted on. Other statuses wait for the next tick or the
						// timeout.
						if (result.Status == VideoCallStatus.Declined)
						{
							//OnRejected
							_timersManager.WaitingRoomTimer_Stop();
							await WaitingRoomRejectedAsync().ConfigureAwait(false);
							return;
						}
					}
				}
				else
				{
					// With no call left, polling tears everything down.
					await StopCallProcessAsync().ConfigureAwait(false);
					return;
				}

			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				await StopCallProcessAsync().ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Determines the proper method by call type to send out a status update
		/// </summary>
		public void UpdateTPVideoCallStatus()
		{
			JaltaRix.Services.BackgroundTaskHelper.TryRun(async () =>
			{
				try
				{
					if (!HasCurrentCall())
						return;

					switch (VideoCall.Type)
					{
						case CallType.Audio:
							await UpdateRemoteVideoCallStatus(VideoCall.ItemID, VideoCall.Status).ConfigureAwait(false);
							break;
						case CallType.Voicemail:
							await UpdateRemoteVoicemailStatus(VideoCall.ItemID, VideoCall.Status).ConfigureAwait(false);
							break;
						default:
							break;
					}
				}
				catch (Exception e)
				{
					RaygunHelper.SendInBackground(e);
				}
			});
		}

		/// <summary>
		/// Updates remote video call status
		/// </summary>
		/// <param name="remoteCallID"></param>
		/// <param name="status"></param>
		/// <returns></returns>
		public async Task<UpdateVideoCallStatusResult> UpdateRemoteVideoCallStatus(int remoteCallID, VideoCallStatus status)
		{
			try
			{
				var statusRequest = new UpdateVideoCallStatusRequest()
				{
					VideoCallId = remoteCallID,
					NewStatus = status
				};

				return await _videoCallingApiService.UpdateVideoCallStatusAsync(statusRequest).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return null;
			}
		}

		/// <summary>
		/// Updates remote voicemail status
		/// </summary>
		/// <param name="remoteCallID"></param>
		/// <param name="status"></param>
		/// <returns></returns>
		public async Task<UpdateVideoCallStatusResult> UpdateRemoteVoicemailStatus(int remoteCallID, VideoCallStatus status)
		{
			try
			{
				var statusRequest = new UpdateVoicemailStatusRequest()
				{
					VoicemailID = remoteCallID,
					NewStatus = status
				};

				return await _videoCallingApiService.UpdateVoicemailStatusAsync(statusRequest).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackgroundWithObject(e, VideoCall);
				return null;
			}
		}
		
		/// <summary>
		/// Updates call with new action for log purposes normally, sometimes we update the status out to remote as well
		/// </summary>
		/// <param name="action"></param>
		/// <returns></returns>
		public async Task<UpdateCallResult> UpdateCallAsync(VideoCallAction action)
		{
			try
			{
				if (!HasCurrentCall())
				{
					// With no call, this returns VideoCallNotFound instead of making a request.
					var callFakeUpdateResult = new UpdateCallResult();
					callFakeUpdateResult.ErrorCode = UpdateCallError.VideoCallNotFound;
					return callFakeUpdateResult;
				}

				var request = new UpdateCallRequest()
				{
					ItemID = VideoCall.ItemID,
					CallType = VideoCall.Type,
					NewStatus = VideoCall.Status,
					Action = action,
					ActionData = Enum.GetName(typeof(VideoCallAction), action)
				};

				return await _videoCallingApiService.UpdateCallAsync(request).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);

				var errorResult = new UpdateCallResult();
				errorResult.ErrorCode = UpdateCallError.VideoCallNotFound;
				return errorResult;
			}
		}
		
		#endregion
		
		#endregion
	}
}
