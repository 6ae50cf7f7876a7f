/*
 * Wraps the platform video SDK and AudioSwitch so shared code can build local call media on
 * Android and then control the camera. The constructor prepares the audio router with a device
 * priority list. CreateLocalMedia_Async then starts that router, picks an output, creates the
 * audio and video tracks and records the front and back camera IDs. SetFrontCamera, SetBackCamera
 * and StopCapture act on the capturer and IDs left by that call, so they must come after it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Media;
using Java.Lang;
using Kotlin.Jvm.Functions;
using Calmemex.Webrtc;
using JaltaRix;
using JaltaRix.Droid;
using JaltaRix.Droid.Clients;
using JaltaRix.XamarinCore.Interfaces.VideoCallingV2;
using LorlaRio;
using Xamarin.Forms;
using Xamarin.Twilio.AudioSwitch;
using AudioManager = Android.Media.AudioManager;

[assembly: Dependency(typeof(NativeVideoCallClient))]
namespace JaltaRix.Droid.Clients
{
    public class NativeVideoCallClient : IVideoCallClient, INativeVideoCallClient
    {
        /// <summary>
        /// Created once in the constructor and reused by every CreateLocalMedia_Async call, which
        /// is where it is started.
        /// </summary>
        AudioSwitch _audioSwitch;
        
        private Camera2Capturer _camera2Capturer;
        /// <summary>
        /// Camera IDs found during CreateLocalMedia_Async; each stays null when no camera of that
        /// facing is enumerated.
        /// </summary>
        private string _frontCameraID;
        private string _backCameraID;
        
        public NativeVideoCallClient()
        {   
            AudioFocusChangeListener audioFocusChangeListener = new AudioFocusChangeListener();
            // Priority order handed to AudioSwitch: bluetooth headset, then wired headset, then
            // speakerphone. Each entry is a Java class taken from a throwaway instance, because
            // the list holds device types rather than devices.
            var preferredAudioDevices = new List<Class>();
            preferredAudioDevices.Add(Class.FromType(new AudioDevice.BluetoothHeadset().GetType()));
            preferredAudioDevices.Add(Class.FromType(new AudioDevice.WiredHeadset().GetType()));
            preferredAudioDevices.Add(Class.FromType(new AudioDevice.Speakerphone().GetType()));
            
            _audioSwitch = new AudioSwitch(Android.App.Application.Context, false, (AudioManager.IOnAudioFocusChangeListener)audioFocusChangeListener, preferredAudioDevices);
        }

        public async Task<LocalMediaTracks> CreateLocalMedia_Async()
        {
            // Audio routing and track creation run on the UI thread, and the LocalMediaTracks the
            // lambda returns is the value awaited here.
            var resultTask = await Device.InvokeOnMainThreadAsync(async () =>
            {
                LocalVideoTrack localVideoTrack = null;

                // The switch is started before AvailableAudioDevices is read in the loop below.
                _audioSwitch.Start(new AudioSwitchStartListener());

                // Each matching device is selected and activated in list order, but once a
                // bluetooth headset is active the search stops, so it keeps precedence over the speaker.
                foreach (var audioDeviceI in _audioSwitch.AvailableAudioDevices)
                {
                    if (audioDeviceI is AudioDevice.BluetoothHeadset)
                    {
                        _audioSwitch.SelectDevice(audioDeviceI);
                        _audioSwitch.Activate();
                        break;
                    }

                    if (audioDeviceI is AudioDevice.Speakerphone)
                    {
                        _audioSwitch.SelectDevice(audioDeviceI);
                        _audioSwitch.Activate();
                    }
                }

                // Create an audio track
                LocalAudioTrack localAudioTrack = LocalAudioTrack.Create(Android.App.Application.Context, true);

                // Create a video track which captures from the camera
                Camera2Enumerator camera2Enumerator =
                    new Camera2Enumerator(Android.App.Application.Context);

                // Find the front and back facing cameras
                foreach (var cameraId in camera2Enumerator.GetDeviceNames())
                {
                    // Both tests run for every ID and a later match overwrites an earlier one, so
                    // with two front cameras the last one listed is used.
                    if (camera2Enumerator.IsFrontFacing(cameraId))
                    {
                        _frontCameraID = cameraId;
                    }

                    if (camera2Enumerator.IsBackFacing(cameraId))
                    {
                        _backCameraID = cameraId;
                    }
                }

                // With no front camera there is no capturer and the video track is null, so the
                // camera methods below do nothing.
                if (_frontCameraID != null)
                {
                    _camera2Capturer = new Camera2Capturer(Android.App.Application.Context, _frontCameraID);

                    // Capture is requested at the 720p HD size and 24 frames per second.
                    VideoFormat constraints = new VideoFormat(VideoDimensions.Hd720pVideoDimensions, 24);
                    localVideoTrack = LocalVideoTrack.Create(Android.App.Application.Context, true, _camera2Capturer,
                        constraints);
                }

                // Return the local media
                return new LocalMediaTracks(localAudioTrack, localVideoTrack);
            });

            // resultTask already holds the awaited LocalMediaTracks, which becomes this method's
            // task result.
            return resultTask;
        }

        /// <summary>
        /// These methods do nothing until CreateLocalMedia_Async has created _camera2Capturer.
        /// </summary>
        public void SetFrontCamera()
        {
            // Switches only when the capturer is on a different camera, so calling it while
            // already on the front camera does nothing.
            if (_camera2Capturer != null && _camera2Capturer.CameraId != _frontCameraID)
                _camera2Capturer.SwitchCamera(_frontCameraID);
        }

        public void SetBackCamera()
        {
            if (_camera2Capturer != null && _camera2Capturer.CameraId != _backCameraID)
                _camera2Capturer.SwitchCamera(_backCameraID);
        }

        /// <summary>
        /// Stops frames from the camera but keeps the capturer, so SetFrontCamera and SetBackCamera
        /// still find it afterwards.
        /// </summary>
        public void StopCapture()
        {
            _camera2Capturer?.StopCapture();
        }
    }
}
