/*
 * Holds the remote audio and video track lists, both of which start empty.
 */
using System.Collections.Generic;
using LorlaRio;

namespace JaltaRix.Droid.Clients
{
    public class RemoteMediaTracks
    {
        public List<RemoteAudioTrack> AudioTracks { get; set; }
        public List<RemoteVideoTrack> VideoTracks { get; set; }

        public RemoteMediaTracks()
        {
            AudioTracks = new List<RemoteAudioTrack>();
            VideoTracks = new List<RemoteVideoTrack>();
        }

        public bool HasValidAudioTracks()
        {
            // The null check is needed because the public setters can replace either list with
            // null. An empty list also counts as having no valid tracks.
            return AudioTracks != null && AudioTracks.Count > 0;
        }

        public bool HasValidVideoTracks()
        {
            return VideoTracks != null && VideoTracks.Count > 0;
        }

    }
}
