/*
 * Runs one call on Android by joining a client that creates local media, a layout manager that
 * shows video, and a room manager that holds the connected room and remote tracks.
 * StartLocalMediaAsync must run before the enable, publish and JoinRoom calls, because they read
 * the local tracks it stores. StartRemoteMediaAsync needs the room manager to already hold a
 * remote video track. Every public operation except GetRoomSid catches exceptions, reports them
 * with RaygunHelper.SendInBackground and returns a failed result instead of throwing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Droid.Clients;
using JaltaRix.Droid.Managers.VideoCalling;
using JaltaRix.VideoCalling;
using JaltaRix.XamarinCore.Classes.VideoCalling.Results;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using ALRITRA.Core.Models.VideoCalling;
using LorlaRio;

namespace JaltaRix.Droid.Models.VideoCalling
{
    public class NativeVideoCall : TPVideoCall, IVideoCall, INativeVideoCall
    {
        public NativeVideoCallClient NativeClient { get; }
        public NativeVideoCallLayoutManager NativeLayoutManager { get; }
        public NativeRoomManager NativeRoomManager { get; }
        /// <summary>
        /// The new modifier hides the base class members of the same names. Through a
        /// NativeVideoCall reference these return the native objects, while a base-class reference
        /// reaches the base members instead.
        /// </summary>
        public new IVideoCallClient Client => NativeClient;
        public new IVideoCallLayoutManager LayoutManager => NativeLayoutManager;
        public new IVideoCallRoomManager RoomManager => NativeRoomManager;

        /// <summary>
        /// Stays null until StartLocalMediaAsync assigns it. The enable, publish, join and stop
        /// methods all read it.
        /// </summary>
        private LocalMediaTracks _localMediaTracks;

        public NativeVideoCall(VideoCallParameters callParams, NativeVideoCallClient client, NativeVideoCallLayoutManager layoutManager, NativeRoomManager nativeRoomManager) : base(callParams)
        {
            NativeClient = client;
            NativeLayoutManager = layoutManager;
            NativeRoomManager = nativeRoomManager;
        }

        public async Task<StartMediaResult> StartLocalMediaAsync()
        {
            StartMediaResult result = new StartMediaResult();
            try
            {
                _localMediaTracks = await NativeClient.CreateLocalMedia_Async();
                // The track is attached to the view here, while placing the view in the local
                // frame is only queued to the main thread. Success can therefore be set before the
                // view appears.
                VideoTextureView localVideoView = await NativeLayoutManager.GetNativeLocalVideoViewAsync();
                ((VideoTrack)_localMediaTracks.CurrentVideoTrack).AddSink(localVideoView);

                NativeLayoutManager.AddLocalVideo();
                result.Success = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                result.Success = false;
            }
            return result;
        }

        public async Task<StopMediaResult> StopLocalMediaAsync()
        {
            StopMediaResult result = new StopMediaResult();
            try
            {
                bool audioStoppedSuccess = false;
                bool videoStoppedSuccess = false;

                NativeClient.StopCapture();
                if (_localMediaTracks != null)
                {
                    if (_localMediaTracks.HasAnyAudioTracks())
                    {
                        audioStoppedSuccess = _localMediaTracks.ReleaseAllAudioTracks();
                    }
                    if (_localMediaTracks.HasAnyVideoTracks())
                    {
                        videoStoppedSuccess = _localMediaTracks.ReleaseAllVideoTracks();
                    }
                }
                // Both flags must be true for success. If _localMediaTracks is null, or holds no
                // audio or no video track, the matching flag stays false and the result reports
                // failure even though capture was stopped.
                result.Success = audioStoppedSuccess && videoStoppedSuccess;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                result.Success = false;
            }
            return result;
        }

        public async Task<bool> EnableLocalAudioAsync(bool enabled)
        {
            try
            {
                // If local media was never started, this throws and the catch returns false. The
                // return value reads IsEnabled back, so a successful disable also returns false.
                _localMediaTracks.CurrentAudioTrack.Enable(enabled);
                return _localMediaTracks.CurrentAudioTrack.IsEnabled;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public async Task<bool> EnableLocalVideoAsync(bool enabled)
        {
            try
            {
                return await EnableLocalVideoAsyncInternal(enabled, false, false, 0);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Brings the track's enabled flag and its published state in line with enabled, retrying
        /// immediately through recursion. currentAttempt starts at 0 and is checked before being
        /// incremented, so attempts 0 to 9 run and the eleventh call returns false. Both needs are
        /// recomputed from live state each time, so a step that already took effect is not
        /// repeated. For example, enabling a disabled, unpublished track whose publish fails twice
        /// and then succeeds takes three calls and returns true.
        /// </summary>
        public async Task<bool> EnableLocalVideoAsyncInternal(bool enabled, bool hasUpdatedEnabledState, bool hasUpdatedPublishedState, int currentAttempt)
        {
            try
            {
                if (currentAttempt >= 10) return false;

                currentAttempt++;

                bool shouldUpdateEnabledState = ((VideoTrack)_localMediaTracks.CurrentVideoTrack).IsEnabled != enabled;
                // LocalConnectionInfo.PublishedVideoTrack changes only after a successful publish
                // or unpublish. A failed attempt leaves it as it was for the next try.
                bool shouldUpdatePublishedState = LocalConnectionInfo.PublishedVideoTrack != enabled;

                if (shouldUpdateEnabledState)
                {
                    hasUpdatedEnabledState = SetVideoTrackEnabledState(enabled);
                }
                if (shouldUpdatePublishedState)
                {
                    hasUpdatedPublishedState = SetVideoTrackPublishedState(enabled);

                    if (hasUpdatedPublishedState)
                    {
                        LocalConnectionInfo.PublishedVideoTrack = enabled;
                    }
                }
                if ((shouldUpdateEnabledState && !hasUpdatedEnabledState) || (shouldUpdatePublishedState && !hasUpdatedPublishedState))
                {
                    return await EnableLocalVideoAsyncInternal(enabled, hasUpdatedEnabledState, hasUpdatedPublishedState, currentAttempt);
                }
                // Reaching here means every needed update took effect, or nothing needed
                // changing, so the state matches the request.
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private bool SetVideoTrackEnabledState(bool enabled)
        {
            _localMediaTracks.CurrentVideoTrack.Enable(enabled);
            if (_localMediaTracks.CurrentVideoTrack.IsEnabled == enabled)
                return true;

            return false;
        }

        /// <summary>
        /// Goes through the connected room's local participant. With no connected room this throws,
        /// and the caller's catch turns that into false.
        /// </summary>
        private bool SetVideoTrackPublishedState(bool publish)
        {
            bool result = false;
            if (publish)
            {
                result = NativeRoomManager.ConnectedRoom.LocalParticipant.PublishTrack(_localMediaTracks.CurrentVideoTrack);
            }
            else
            {
                result = NativeRoomManager.ConnectedRoom.LocalParticipant.UnpublishTrack(_localMediaTracks.CurrentVideoTrack);
            }
            return result;
        }

        public async Task<StartMediaResult> StartRemoteMediaAsync()
        {
            StartMediaResult result = new StartMediaResult();
            try
            {
                VideoTextureView nativeView = await NativeLayoutManager.GetNativeRemoteVideoViewAsync();
                // LastOrDefault takes the last remote video track in the list. With none, the null
                // reaches AddSink and throws, which the catch turns into Success false.
                var tracks = NativeRoomManager.RemoteMediaTracks.VideoTracks.LastOrDefault();
                ((VideoTrack)tracks).AddSink(nativeView);

                // Both layout calls only post work to the main thread, so Success is set once the
                // sink is attached, before the views are placed.
                NativeLayoutManager.AddRemoteVideo();
                NativeLayoutManager.UpdateLayout();

                result.Success = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                result.Success = false;
            }
            return result;
        }
                                                                       
        public async Task<StopRemoteMediaResult> StopRemoteMediaAsync()
        {
            StopRemoteMediaResult result = new StopRemoteMediaResult();
            try
            {
                // If the room manager, its connected room or its track collection is null, nothing
                // is disposed and Success is still true.
                if (NativeRoomManager != null && NativeRoomManager.ConnectedRoom != null && NativeRoomManager.RemoteMediaTracks != null)
                {
                    var audioTracks = NativeRoomManager?.RemoteMediaTracks?.AudioTracks;
                    if (audioTracks.Any())
                    {
                        foreach (RemoteAudioTrack audioTrack in audioTracks)
                        {
                            // The lists are not cleared here, so the disposed track objects stay
                            // in RemoteMediaTracks.
                            audioTrack?.Dispose();
                        }
                    }
                    var videoTracks = NativeRoomManager?.RemoteMediaTracks?.VideoTracks;
                    if (videoTracks.Any())
                    {
                        foreach (RemoteVideoTrack videoTrack in videoTracks)
                        {
                            videoTrack?.Dispose();
                        }
                    }
                }

                result.Success = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                result.Success = false;
            }
            return result;
        }

        public JoinRoomLocalResult JoinRoom()
        {
            JoinRoomLocalResult result = new JoinRoomLocalResult();
            try
            {
                // Passes _localMediaTracks as stored, which is null if StartLocalMediaAsync never
                // reached its assignment. Success means only that a Room object came back.
                Room connectedRoom = NativeRoomManager.JoinRoom(RoomName, RegistrationToken, _localMediaTracks);
                result.Success = (connectedRoom != null);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                result.Success = false;
            }
            return result;
        }

        public JoinRoomLocalResult JoinRoomWithoutTracks()
        {
            JoinRoomLocalResult result = new JoinRoomLocalResult();
            try
            {
                Room connectedRoom = NativeRoomManager.JoinRoomWithoutTracks(RoomName, RegistrationToken);
                result.Success = (connectedRoom != null);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                result.Success = false;
            }
            return result;
        }

        /// <summary>
        /// Publishes each local track that LocalConnectionInfo does not yet mark as published, and
        /// records the outcome. It returns true only when both tracks were published in this call,
        /// so a second call after full success returns false.
        /// </summary>
        public bool PublishTracksToRoom()
        {
            try
            {
                bool audioTrackResult = false;
                bool videoTrackResult = false;

                if (!LocalConnectionInfo.PublishedAudioTrack)
                {
                    audioTrackResult = NativeRoomManager.ConnectedRoom.LocalParticipant.PublishTrack(_localMediaTracks.CurrentAudioTrack);
                    LocalConnectionInfo.PublishedAudioTrack = audioTrackResult;
                }
                if (!LocalConnectionInfo.PublishedVideoTrack)
                {
                    videoTrackResult = NativeRoomManager.ConnectedRoom.LocalParticipant.PublishTrack(_localMediaTracks.CurrentVideoTrack);
                    LocalConnectionInfo.PublishedVideoTrack = videoTrackResult;
                }

                return audioTrackResult && videoTrackResult;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
        public async Task<bool> LeaveRoomAsync()
        {
            try
            {
                // ConfigureAwait(false) applies only to this method's own continuation, which just
                // passes the room manager's result through.
                return await NativeRoomManager.AttemptDisconnectFromRoomAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// This call has no try block. With no connected room, reading Sid throws
        /// NullReferenceException to the caller.
        /// </summary>
        public string GetRoomSid()
        {
            return NativeRoomManager.ConnectedRoom.Sid;
        }
    }
}
