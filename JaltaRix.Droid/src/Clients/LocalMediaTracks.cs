/*
 * Holds a call's local audio and video tracks. The constructor makes the given pair current and
 * seeds one list per kind with it. The release methods walk those lists, report any exception
 * through RaygunHelper, and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Media;
using LorlaRio;

namespace JaltaRix.Droid.Clients
{
    public class LocalMediaTracks
    {
        public LocalAudioTrack CurrentAudioTrack { get; set; }
        /// <summary>
        /// Only the constructor adds to this list. GetAudioTrackList returns this same list object,
        /// so tracks a caller adds to it are released here too.
        /// </summary>
        private List<LocalAudioTrack> _audioTrackList = new List<LocalAudioTrack>();

        public LocalVideoTrack CurrentVideoTrack { get; set; }
        private List<LocalVideoTrack> _videoTrackList = new List<LocalVideoTrack>();

        public LocalMediaTracks(LocalAudioTrack audioTrack, LocalVideoTrack videoTack)
        {
            CurrentAudioTrack = audioTrack;
            // A null track is still added, so HasAnyAudioTracks returns true even when
            // CurrentAudioTrack is null; the release loop skips null entries.
            _audioTrackList.Add(CurrentAudioTrack);

            CurrentVideoTrack = videoTack;
            _videoTrackList.Add(CurrentVideoTrack);
        }

        public List<LocalAudioTrack> GetAudioTrackList()
        {
            return _audioTrackList;
        }

        public List<LocalVideoTrack> GetVideoTrackList()
        {
            return _videoTrackList;
        }

        public bool CurrentAudioTrackIsValid()
        {
            return CurrentAudioTrack != null;
        }

        public bool CurrentVideoTrackIsValid()
        {
            // Unlike audio, a video track counts as valid only if it also has a video source.
            return CurrentVideoTrack != null && CurrentVideoTrack.VideoSource != null;
        }

        public bool HasAnyAudioTracks()
        {
            return _audioTrackList.Any();
        }

        public bool HasAnyVideoTracks()
        {
            return _videoTrackList.Any();
        }

        public bool ReleaseAllAudioTracks()
        {
            try
            {
                foreach (var audioTrack in _audioTrackList)
                {
                    // Make sure we're working with a valid audio track
                    audioTrack?.Release();
                }

                // If any Release call throws, the loop stops there, so the tracks after it in the
                // list are not released.
                return true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public bool ReleaseAllVideoTracks()
        {
            try
            {
                foreach (var videoTrack in _videoTrackList)
                {
                    // Make sure we're working with a valid video track
                    videoTrack?.Release();
                }

                return true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
    }
}
