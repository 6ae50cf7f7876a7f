/*
 * Listens for one remote participant's track events and passes them on in two ways. Enable and
 * disable changes of video and audio go out through Xamarin.Forms MessagingCenter as a bool under
 * "SetRemoteVideoEnabled" or "SetRemoteAudioEnabled", with Application.Current as sender. Any
 * subscriber can react to those messages without holding this object. Publish, unpublish,
 * subscribe and unsubscribe events are forwarded unchanged to the Action properties, which must be
 * assigned before those events arrive. Data track, network quality and subscription failure events
 * are received and dropped. Deriving from Java.Lang.Object lets the Android binding pass the
 * instance to Java as a listener.
 */
using System;

using Android.Runtime;
using LorlaRio;
using Xamarin.Forms;

namespace JaltaRix.Droid.Managers.VideoCalling
{
    public class NativeParticipantManager : Java.Lang.Object, RemoteParticipant.IListener
    {
        /// <summary>
        /// Callbacks that receive the forwarded events. Each is invoked directly with no null
        /// check, so a property left unset throws NullReferenceException when its event fires.
        /// Arguments pass through exactly as the listener received them.
        /// </summary>
        public Action<RemoteParticipant, RemoteVideoTrackPublication, RemoteVideoTrack> RoomOnVideoTrackSubscribed { get; set; }
        public Action<RemoteParticipant, RemoteVideoTrackPublication, RemoteVideoTrack> RoomOnVideoTrackUnsubscribed { get; set; }
        public Action<RemoteParticipant, RemoteVideoTrackPublication> RoomOnVideoTrackPublished { get; set; }
        public Action<RemoteParticipant, RemoteVideoTrackPublication> RoomOnVideoTrackUnpublished { get; set; }
        public Action<RemoteParticipant, RemoteAudioTrackPublication, RemoteAudioTrack> RoomOnAudioTrackSubscribed { get; set; }
        public Action<RemoteParticipant, RemoteAudioTrackPublication, RemoteAudioTrack> RoomOnAudioTrackUnsubscribed { get; set; }
        public Action<RemoteParticipant, RemoteAudioTrackPublication> RoomOnAudioTrackPublished { get; set; }
        public Action<RemoteParticipant, RemoteAudioTrackPublication> RoomOnAudioTrackUnpublished { get; set; }


        /// <summary>
        /// Only the flag reaches subscribers. The participant and publication are not sent, so a
        /// receiver cannot tell which remote participant or track changed.
        /// </summary>
        public void OnVideoTrackDisabled(RemoteParticipant remoteParticipant, RemoteVideoTrackPublication remoteVideoTrackPublication)
        {
            MessagingCenter.Send(Application.Current, "SetRemoteVideoEnabled", false);
        }

        public void OnVideoTrackEnabled(RemoteParticipant remoteParticipant, RemoteVideoTrackPublication remoteVideoTrackPublication)
        {
            MessagingCenter.Send(Application.Current, "SetRemoteVideoEnabled", true);
        }

        /// <summary>
        /// Mirrors the video pair: disabled sends false and enabled sends true under the audio
        /// message name. Receivers keyed on "SetRemoteVideoEnabled" therefore never see audio
        /// changes.
        /// </summary>
        public void OnAudioTrackDisabled(RemoteParticipant remoteParticipant, RemoteAudioTrackPublication remoteAudioTrackPublication)
        {
            MessagingCenter.Send(Application.Current, "SetRemoteAudioEnabled", false);
        }

        public void OnAudioTrackEnabled(RemoteParticipant remoteParticipant, RemoteAudioTrackPublication remoteAudioTrackPublication)
        {
            MessagingCenter.Send(Application.Current, "SetRemoteAudioEnabled", true);
        }

        #region iListeners

        /// <summary>
        /// Each handler in this region either calls the matching Room-prefixed property with its
        /// own arguments, or does nothing. The eight that have a property forward, and the other
        /// eight are empty.
        /// </summary>
        public void OnVideoTrackPublished(RemoteParticipant remoteParticipant, RemoteVideoTrackPublication remoteVideoTrackPublication)
        {
            RoomOnVideoTrackPublished(remoteParticipant, remoteVideoTrackPublication);
        }

        public void OnVideoTrackUnpublished(RemoteParticipant remoteParticipant, RemoteVideoTrackPublication remoteVideoTrackPublication)
        {
            RoomOnVideoTrackUnpublished(remoteParticipant, remoteVideoTrackPublication);
        }

        /// <summary>
        /// Only the subscribe and unsubscribe callbacks receive the track object itself. Publish
        /// and unpublish carry just the publication.
        /// </summary>
        public void OnVideoTrackSubscribed(RemoteParticipant remoteParticipant, RemoteVideoTrackPublication remoteVideoTrackPublication, RemoteVideoTrack remoteVideoTrack)
        {
            RoomOnVideoTrackSubscribed(remoteParticipant, remoteVideoTrackPublication, remoteVideoTrack);
        }

        public void OnVideoTrackUnsubscribed(RemoteParticipant remoteParticipant, RemoteVideoTrackPublication remoteVideoTrackPublication, RemoteVideoTrack remoteVideoTrack)
        {
            RoomOnVideoTrackUnsubscribed(remoteParticipant, remoteVideoTrackPublication, remoteVideoTrack);
        }

        public void OnAudioTrackPublished(RemoteParticipant remoteParticipant, RemoteAudioTrackPublication remoteAudioTrackPublication)
        {
            RoomOnAudioTrackPublished(remoteParticipant, remoteAudioTrackPublication);
        }

        public void OnAudioTrackUnpublished(RemoteParticipant remoteParticipant, RemoteAudioTrackPublication remoteAudioTrackPublication)
        {
            RoomOnAudioTrackUnpublished(remoteParticipant, remoteAudioTrackPublication);
        }

        public void OnAudioTrackSubscribed(RemoteParticipant remoteParticipant, RemoteAudioTrackPublication remoteAudioTrackPublication, RemoteAudioTrack remoteAudioTrack)
        {
            RoomOnAudioTrackSubscribed(remoteParticipant, remoteAudioTrackPublication, remoteAudioTrack);
        }

        public void OnAudioTrackUnsubscribed(RemoteParticipant remoteParticipant, RemoteAudioTrackPublication remoteAudioTrackPublication, RemoteAudioTrack remoteAudioTrack)
        {
            RoomOnAudioTrackUnsubscribed(remoteParticipant, remoteAudioTrackPublication, remoteAudioTrack);
        }

        public void OnAudioTrackSubscriptionFailed(RemoteParticipant remoteParticipant, RemoteAudioTrackPublication remoteAudioTrackPublication, TwilioException twilioException)
        {
            // Required function, but nothing needed here
        }

        public void OnDataTrackPublished(RemoteParticipant remoteParticipant, RemoteDataTrackPublication remoteDataTrackPublication)
        {
            // Required function, but nothing needed here
        }

        public void OnDataTrackSubscribed(RemoteParticipant remoteParticipant, RemoteDataTrackPublication remoteDataTrackPublication, RemoteDataTrack remoteDataTrack)
        {
            // Required function, but nothing needed here
        }

        public void OnDataTrackSubscriptionFailed(RemoteParticipant remoteParticipant, RemoteDataTrackPublication remoteDataTrackPublication, TwilioException twilioException)
        {
            // Required function, but nothing needed here
        }

        public void OnDataTrackUnpublished(RemoteParticipant remoteParticipant, RemoteDataTrackPublication remoteDataTrackPublication)
        {
            // Required function, but nothing needed here
        }

        public void OnDataTrackUnsubscribed(RemoteParticipant remoteParticipant, RemoteDataTrackPublication remoteDataTrackPublication, RemoteDataTrack remoteDataTrack)
        {
            // Required function, but nothing needed here
        }

        public void OnNetworkQualityLevelChanged(RemoteParticipant remoteParticipant, NetworkQualityLevel networkQualityLevel)
        {
            // Required function, but nothing needed here
        }


        /// <summary>
        /// A failed video subscription raises no callback and no message, so nothing downstream is
        /// told that the track will not arrive.
        /// </summary>
        public void OnVideoTrackSubscriptionFailed(RemoteParticipant remoteParticipant, RemoteVideoTrackPublication remoteVideoTrackPublication, TwilioException twilioException)
        {
            // Required function, but nothing needed here
        }
        #endregion
    }
}
