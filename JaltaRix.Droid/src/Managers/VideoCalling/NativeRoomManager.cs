/*
 * Manages one video room connection. JoinRoom or JoinRoomWithoutTracks connects with a grid
 * bandwidth profile and network-quality reporting, stores the room in ConnectedRoom, and registers
 * this object as the room listener. When a remote participant other than the current user
 * connects, the shared NativeParticipantManager becomes its listener. The constructor points that
 * manager's track delegates back at the RoomOn methods here, so remote track events update
 * RemoteMediaTracks. The status queries read that collection and the room, and room and
 * participant changes are broadcast as MessagingCenter string messages. Many handlers catch
 * exceptions and report them through RaygunHelper instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Droid.Clients;
using JaltaRix.Droid.Models.VideoCalling;
using JaltaRix.XamarinCore.Classes.VideoCalling.Results;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using LorlaRio;
using Xamarin.Forms;

namespace JaltaRix.Droid.Managers.VideoCalling
{
    public class NativeRoomManager : Java.Lang.Object, LorlaRio.Room.IListener, IVideoCallRoomManager
    {
        /// <summary>
        /// The same instance is set as listener on every remote participant accepted in
        /// OnParticipantConnected. Its delegates are set once, in the constructor.
        /// </summary>
        public NativeParticipantManager NativeParticipantManager { get; set; }

        /// <summary>
        /// Filled by GetRemoteMedia and by the track callbacks. It is never cleared when a
        /// participant leaves or the room disconnects.
        /// </summary>
        public JaltaRix.Droid.Clients.RemoteMediaTracks RemoteMediaTracks { get; set; }

        /// <summary>
        /// Set by both join methods and by OnConnected when still null. GetRemoteMedia and
        /// HasRemoteClientJoined dereference it without a null check.
        /// </summary>
        public LorlaRio.Room ConnectedRoom { get; set; }

        public NativeRoomManager(NativeParticipantManager participantManager)
        {
            RemoteMediaTracks = new Clients.RemoteMediaTracks();
            NativeParticipantManager = participantManager;

            // This wiring must be in place before OnParticipantConnected hands the manager to a
            // participant; otherwise that participant's track events would not reach this class.
            NativeParticipantManager.RoomOnVideoTrackSubscribed = RoomOnVideoTrackSubscribed;
            NativeParticipantManager.RoomOnVideoTrackUnsubscribed = RoomOnVideoTrackUnsubscribed;
            NativeParticipantManager.RoomOnVideoTrackPublished = RoomOnVideoTrackPublished;
            NativeParticipantManager.RoomOnVideoTrackUnpublished = RoomOnVideoTrackUnpublished;
            NativeParticipantManager.RoomOnAudioTrackSubscribed = RoomOnAudioTrackSubscribed;
            NativeParticipantManager.RoomOnAudioTrackUnsubscribed = RoomOnAudioTrackUnsubscribed;
            NativeParticipantManager.RoomOnAudioTrackPublished = RoomOnAudioTrackPublished;
            NativeParticipantManager.RoomOnAudioTrackUnpublished = RoomOnAudioTrackUnpublished;
        }

        /// <summary>
        /// ConnectedRoom must already be set by a join or OnConnected. Only the first remote
        /// participant and its first audio and video publication are looked at. Each call adds
        /// to RemoteMediaTracks any of these tracks it does not already hold.
        /// </summary>
        public GetRemoteMediaResult GetRemoteMedia()
        {
            var result = new GetRemoteMediaResult();

            if (!ConnectedRoom.RemoteParticipants.Any())
            {
                result.Success = false;
                result.ErrorCode = GetRemoteMediaError.NoRemoteParticipants;
                return result;
            }

            // Only the first participant is inspected, even when several are in the room.
            var remoteParticipant = ConnectedRoom.RemoteParticipants.FirstOrDefault();

            if (remoteParticipant == null)
            {
                result.Success = false;
                result.ErrorCode = GetRemoteMediaError.InvalidRemoteParticipants;
                return result;
            }

            // Both kinds of track must be published before anything is recorded, so the two Any
            // checks below always pass once execution gets past this point.
            if (!remoteParticipant.RemoteAudioTracks.Any() || !remoteParticipant.RemoteVideoTracks.Any())
            {
                result.Success = false;
                result.ErrorCode = GetRemoteMediaError.MissingTracks;
                return result;
            }

            bool videoTrackSubscribed = false;
            bool audioTrackSubscribed = false;

            if (remoteParticipant.RemoteVideoTracks.Any())
            {
                var videoTrack = remoteParticipant.RemoteVideoTracks.FirstOrDefault();
                // The track is recorded in RemoteMediaTracks whether or not it is subscribed yet.
                // Only the result's Success depends on the subscription flag.
                videoTrackSubscribed = videoTrack.IsTrackSubscribed;

                // The Contains check keeps repeated polling from adding the same track again. The
                // subscribe callbacks add without this check.
                if (!RemoteMediaTracks.VideoTracks.Contains(videoTrack.RemoteVideoTrack))
                {
                    RemoteMediaTracks.VideoTracks.Add(videoTrack.RemoteVideoTrack);
                }
            }

            if (remoteParticipant.RemoteAudioTracks.Any())
            {
                var audioTrack = remoteParticipant.RemoteAudioTracks.FirstOrDefault();
                audioTrackSubscribed = audioTrack.IsTrackSubscribed;

                if (!RemoteMediaTracks.AudioTracks.Contains(audioTrack.RemoteAudioTrack))
                {
                    RemoteMediaTracks.AudioTracks.Add(audioTrack.RemoteAudioTrack);
                }
            }

            // When either track is still unsubscribed, the result is returned with neither Success
            // nor an error code set here. Callers should treat that as a case distinct from the
            // three error codes.
            if (audioTrackSubscribed && videoTrackSubscribed)
            {
                result.Success = true;
            }

            return result;
        }

        public LorlaRio.Room JoinRoom(string roomName, string accessToken, LocalMediaTracks mediaTracks)
        {
            // Grid mode with predicted switch-off and automatic client switch-off control lets the
            // SDK pause or resume remote video on its own. Any change here must also be made in
            // JoinRoomWithoutTracks, which builds the same profile.
            var builder = new VideoBandwidthProfileOptions.Builder()
                               .Mode(LorlaRio.BandwidthProfileMode.Grid)
                               .TrackSwitchOffMode(LorlaRio.TrackSwitchOffMode.Predicted)
                               .DominantSpeakerPriority(LorlaRio.TrackPriority.Standard)
                               .ClientTrackSwitchOffControl(LorlaRio.ClientTrackSwitchOffControl.Auto)
                               .VideoContentPreferencesMode(LorlaRio.VideoContentPreferencesMode.Auto)
                               .Build();

            var bandwidthProfileOptions = new BandwidthProfileOptions(builder);

            // Network quality reporting is enabled with the first verbosity set to minimal and the
            // second set to none.
            var networkQualityConfiguration = new NetworkQualityConfiguration(NetworkQualityVerbosity.NetworkQualityVerbosityMinimal, NetworkQualityVerbosity.NetworkQualityVerbosityNone);
            var connectOptions = new ConnectOptions.Builder(accessToken)
                .RoomName(roomName)
                .NetworkQualityConfiguration(networkQualityConfiguration)
                .EnableNetworkQuality(true)
                .BandwidthProfile(bandwidthProfileOptions)
                .AudioTracks(mediaTracks.GetAudioTrackList())
                .VideoTracks(mediaTracks.GetVideoTrackList())
                .Build();

            // This object is the listener, so the connection outcome and later room events arrive
            // in the On methods below. ConnectedRoom is assigned before OnConnected runs, which
            // makes that callback keep this room.
            ConnectedRoom = LorlaRio.Video.Connect(Android.App.Application.Context, connectOptions, this);

            return ConnectedRoom;
        }

        /// <summary>
        /// Same options as JoinRoom but with no local tracks. LocalTracksPublished will therefore
        /// return false for a room joined this way.
        /// </summary>
        public LorlaRio.Room JoinRoomWithoutTracks(string roomName, string accessToken)
        {
            var builder = new VideoBandwidthProfileOptions.Builder()
                .Mode(LorlaRio.BandwidthProfileMode.Grid)
                .TrackSwitchOffMode(LorlaRio.TrackSwitchOffMode.Predicted)
                .DominantSpeakerPriority(LorlaRio.TrackPriority.Standard)
                .ClientTrackSwitchOffControl(LorlaRio.ClientTrackSwitchOffControl.Auto)
                .VideoContentPreferencesMode(LorlaRio.VideoContentPreferencesMode.Auto)
                .Build();

            var bandwidthProfileOptions = new BandwidthProfileOptions(builder);

            var networkQualityConfiguration = new NetworkQualityConfiguration(NetworkQualityVerbosity.NetworkQualityVerbosityMinimal, NetworkQualityVerbosity.NetworkQualityVerbosityNone);
            var connectOptions = new ConnectOptions.Builder(accessToken)
                .RoomName(roomName)
                .NetworkQualityConfiguration(networkQualityConfiguration)
                .EnableNetworkQuality(true)
                .BandwidthProfile(bandwidthProfileOptions)
                .Build();

            ConnectedRoom = LorlaRio.Video.Connect(Android.App.Application.Context, connectOptions, this);

            return ConnectedRoom;
        }

        /// <summary>
        /// Checks if User has atleast one video and one audio track is present
        /// </summary>
        /// <returns></returns>
        public bool LocalTracksPublished()
        {
            try
            {
                // A null ConnectedRoom throws here; the catch below then reports the exception and
                // returns false.
                var localParticipant = ConnectedRoom.LocalParticipant;
                if (localParticipant == null) return false;

                // True requires at least one entry in each of the four lists: VideoTracks,
                // LocalAudioTracks, AudioTracks and LocalVideoTracks. The first empty one returns
                // false.
                var videoTrack = localParticipant.VideoTracks.FirstOrDefault();
                if (videoTrack == null) return false;

                var localAudioTrackPub = localParticipant.LocalAudioTracks.FirstOrDefault();
                if (localAudioTrackPub == null) return false;

                var audioTrack = localParticipant.AudioTracks.FirstOrDefault();
                if (audioTrack == null) return false;

                var videoTrackPub = localParticipant.LocalVideoTracks.FirstOrDefault();
                if (videoTrackPub == null) return false;

                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public bool HasRemoteClientJoined()
        {
            // Has no try/catch, so a null ConnectedRoom throws to the caller.
            return ConnectedRoom.RemoteParticipants.Any();
        }
        
        public bool HasRemoteParticipantTracks()
        {
            // Both checks must pass. HasRemoteVideoTracks below applies only the video half.
            return RemoteMediaTracks.HasValidVideoTracks() && RemoteMediaTracks.HasValidAudioTracks();
        }

        public bool HasRemoteVideoTracks()
        {
            return RemoteMediaTracks.HasValidVideoTracks();
        }

        public bool AllConnectionsConnected()
        {
            try
            {
                // The same as HasRemoteParticipantTracks, except that any exception is reported
                // and turned into false.
                return HasRemoteParticipantTracks();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }

        public void DisconnectFromRoom()
        {
            // ConnectedRoom is not cleared afterwards, so GetRoomDisconnected still reads the old
            // room's state.
            if (ConnectedRoom != null)
            {
                ConnectedRoom.Disconnect();
            }
        }

        public async Task<bool> AttemptDisconnectFromRoomAsync(int disconnectAttempt = 0)
        {
            try
            {
                // Counts start at the given value. With the default 0, Disconnect can be called up
                // to ten times, at counts 0 through 9, and at count 10 the method returns true
                // without trying again.
                if (disconnectAttempt < 10)
                {
                    if (ConnectedRoom != null)
                    {
                        ConnectedRoom.Disconnect();
                        // The state is read right after Disconnect, with no delay between
                        // attempts, because the recursion only ever awaits calls that finish
                        // synchronously.
                        bool disconnected = GetRoomDisconnected();

                        if (disconnected)
                        {
                            return true;
                        }
                        else
                        {
                            disconnectAttempt++;
                            return await AttemptDisconnectFromRoomAsync(disconnectAttempt);
                        }
                    }
                    else
                    {
                        // room is null
                        return true;
                    }
                }

                // Every path returns true, including running out of attempts and an exception. A
                // true result therefore does not prove the room reached the Disconnected state.
                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return true;
            }
        }

        public bool GetRoomDisconnected()
        {
            if (ConnectedRoom != null)
            {
                // Only the Disconnected state counts. Any other state, such as one still
                // connecting or reconnecting, reads as not disconnected.
                LorlaRio.Room.State state = ConnectedRoom.GetState();
                if (state == LorlaRio.Room.State.Disconnected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // cant determine state, assume disconnecteed
                return true;
            }
        }

        /// <summary>
        /// These three members only log their own name to the console.
        /// </summary>
        public void Disposed()
        {
            Console.WriteLine("Disposed");
        }

        public void DisposeUnlessReferenced()
        {
            Console.WriteLine("DisposeUnlessReferenced");
        }

        public void Finalized()
        {
            Console.WriteLine("Finalized");
        }

        public void OnConnected(LorlaRio.Room room)
        {
            try
            {
                // A room already stored by a join call is kept. The callback's room is used only
                // when nothing was stored.
                if (ConnectedRoom == null)
                {
                    ConnectedRoom = room;
                }

                // Participants already present when the connection completes get no separate join
                // event, so the first of them is passed to OnParticipantConnected by hand. Any
                // further existing participants are not.
                if (ConnectedRoom.RemoteParticipants != null && ConnectedRoom.RemoteParticipants.Any())
                {
                    OnParticipantConnected(room, room.RemoteParticipants.FirstOrDefault());
                }


            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// A failed connection produces no message and leaves ConnectedRoom as the join call set
        /// it.
        /// </summary>
        public void OnConnectFailure(LorlaRio.Room room, LorlaRio.TwilioException twilioException)
        {
        }

        public void OnDisconnected(LorlaRio.Room room, LorlaRio.TwilioException twilioException)
        {
            try
            {
                // RoomCompleted is sent only when the disconnect carries an exception. A
                // disconnect with no exception sends nothing.
                if (twilioException != null)
                {
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "RoomCompleted");
                }

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void OnDominantSpeakerChanged(LorlaRio.Room room, LorlaRio.RemoteParticipant remoteParticipant)
        {
        }

        public void OnParticipantConnected(LorlaRio.Room room, LorlaRio.RemoteParticipant remoteParticipant)
        {
            try
            {
                // Skips a participant whose identity string equals the current user's ID, so a
                // second session of the same user gets no listener and no ParticipantConnected
                // message.
                if (remoteParticipant.Identity != AppSettings.UserID.ToString())
                {
                    // From here on, this participant's track events reach the RoomOn methods
                    // through the delegates set in the constructor.
                    remoteParticipant.SetListener(NativeParticipantManager);
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "ParticipantConnected");
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void OnParticipantDisconnected(LorlaRio.Room room, LorlaRio.RemoteParticipant remoteParticipant)
        {
            try
            {
                // Sent for any participant that leaves, including one skipped on connect.
                // RemoteMediaTracks keeps that participant's tracks.
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "ParticipantDisconnected");
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void OnReconnected(LorlaRio.Room room)
        {
        }

        public void OnReconnecting(LorlaRio.Room room, LorlaRio.TwilioException twilioException)
        {
        }

        public void OnRecordingStarted(LorlaRio.Room room)
        {
        }

        public void OnRecordingStopped(LorlaRio.Room room)
        {
        }

        /// <summary>
        /// Video tracks are recorded on subscription, not on publication, so this handler and its
        /// unpublish counterpart have nothing to do.
        /// </summary>
        public void RoomOnVideoTrackPublished(LorlaRio.RemoteParticipant remoteParticipant, LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication)
        {
            try
            {
                
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void RoomOnVideoTrackUnpublished(LorlaRio.RemoteParticipant remoteParticipant, LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication)
        {
            try
            {

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void RoomOnVideoTrackSubscribed(LorlaRio.RemoteParticipant remoteParticipant, LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication, LorlaRio.RemoteVideoTrack remoteVideoTrack)
        {
            try
            {
                // Adds the publication's track rather than the remoteVideoTrack argument, with no
                // duplicate check. A track already added by GetRemoteMedia can therefore appear
                // twice.
                RemoteMediaTracks.VideoTracks.Add(remoteVideoTrackPublication.RemoteVideoTrack);
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "RoomOnVideoTrackSubscribed");
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void RoomOnVideoTrackUnsubscribed(LorlaRio.RemoteParticipant remoteParticipant, LorlaRio.RemoteVideoTrackPublication remoteVideoTrackPublication, LorlaRio.RemoteVideoTrack remoteVideoTrack)
        {
            try
            {
                // Remove deletes only one occurrence, so a track added twice stays in the list
                // once.
                RemoteMediaTracks.VideoTracks.Remove(remoteVideoTrackPublication.RemoteVideoTrack);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void RoomOnAudioTrackPublished(LorlaRio.RemoteParticipant remoteParticipant, LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication)
        {
            // Unlike video, audio is recorded on publication, and this handler has no try/catch,
            // so an exception reaches the participant manager that invoked it.
            RemoteMediaTracks.AudioTracks.Add(remoteAudioTrackPublication.RemoteAudioTrack);
        }

        public void RoomOnAudioTrackUnpublished(LorlaRio.RemoteParticipant remoteParticipant, LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication)
        {
            // Removes one occurrence of the publication's audio track when the participant
            // unpublishes it.
            RemoteMediaTracks.AudioTracks.Remove(remoteAudioTrackPublication.RemoteAudioTrack);
        }

        /// <summary>
        /// Audio tracks are already recorded on publication, so the subscribe and unsubscribe
        /// handlers do nothing.
        /// </summary>
        public void RoomOnAudioTrackSubscribed(LorlaRio.RemoteParticipant remoteParticipant, LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication, LorlaRio.RemoteAudioTrack remoteAudioTrack)
        {
            try
            {

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public void RoomOnAudioTrackUnsubscribed(LorlaRio.RemoteParticipant remoteParticipant, LorlaRio.RemoteAudioTrackPublication remoteAudioTrackPublication, LorlaRio.RemoteAudioTrack remoteAudioTrack)
        {
            try
            {

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
