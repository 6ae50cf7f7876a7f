/*
 * Drives one call's media over LiveSwitch for the call identified by CallGuid. It starts camera
 * and microphone capture, opens an SFU upstream connection that sends them, and opens downstream
 * connections that render remote media into a VideoCallLayoutManager. The instance holds the local
 * media, layout manager, remote media and both connections, so the calls depend on order.
 * CreateLocalMedia must come first, since it creates the layout manager and the upstream streams
 * come from its media. The mute and video toggles do nothing until an upstream connection exists.
 * The file also holds Xamarin.Forms views and renderers that host the native video views, and the
 * RemoteMedia subclass that supplies decoders and sinks.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using FM.LiveSwitch;
using FM.LiveSwitch.Android;
using FM.LiveSwitch.Opus;
using JaltaRix.Controls.Custom;
using JaltaRix.Interfaces.VideoCalling;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;
using Object = System.Object;

namespace JaltaRix.Droid.VideoCalling
{
    public class LiveSwitchClientImplementation : ILiveSwitchClientImplementation
    {
        public Guid CallGuid { get; set; }

        private LocalMedia _localMedia;
        private SourceInput[] _localInputs;
        private RemoteMedia _remoteMedia;
        private VideoCallLayoutManager _layoutManager;
        private SfuConnection _upstreamConnection;
        private SfuConnection _downstreamConnection;

        public LiveSwitchClientImplementation(Guid callGuid)
        {
            CallGuid = callGuid;
        }

        /// <summary>
        /// Returns an empty string when there is no client.
        /// </summary>
        public string ClientID(Client client)
        {
            if (client != null)
                return client.Id;
            return string.Empty;
        }

        public Future<Channel[]> Register(Client client, string token)
        {
            return client.Register(token);
        }

        public Future<Object> Unregister(Client client)
        {
            return client.Unregister();
        }

        /// <summary>
        /// Returns the Future of starting local media, or null if setup throws. The video input
        /// list arrives asynchronously and is stored for ToggleCameraInputSource.
        /// </summary>
        public Future<LocalMedia> CreateLocalMedia(VideoCallContainer container)
        {
            Console.WriteLine($"CreateLocalMedia, MT: {MainThread.IsMainThread}");
            _localMedia = null;
            try
            {
                // The false arguments leave both audio and video enabled, and the AecContext gives
                // the capture side echo cancellation.
                _localMedia = new LocalCameraMedia(Application.Context, false, false, new AecContext());
                _localMedia.GetVideoSourceInputs().Then((inputs) =>
                {
                    _localInputs = inputs;
                });

                // A new layout manager is created for each local media, and the downstream
                // connections later add remote views to it.
                _layoutManager = new VideoCallLayoutManager(container);

                var view = ((LocalCameraMedia)_localMedia).GetView();
                _layoutManager.SetLocalView(new LocalVideoView(view));

                return _localMedia.Start();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
                return null;
            }

        }

        /// <summary>
        /// Blocks until local media has stopped, then removes its view and destroys it. It returns
        /// true even when stopping fails, because failures are only reported.
        /// </summary>
        public bool StopLocalMedia()
        {
            _localMedia.Stop().Then((lm) =>
            {
                try
                {
                    if (_layoutManager != null)
                    {
                        _layoutManager.UnsetLocalView();
                    }
                    _layoutManager = null;
                    lm.Destroy();
                }
                catch (Exception e)
                {
                    // Destroy is also called here so the media is released even when removing the
                    // view throws.
                    lm.Destroy();
                    RaygunHelper.SendInBackgroundNative(e);
                }
            }).Fail((ex) =>
            {
                RaygunHelper.SendInBackgroundNative(ex);
            }).WaitForResult();

            return true;
        }

        public void LeaveChannel(Client client, Channel channel)
        {
            try
            {
                if (channel != null)
                    client.Leave(channel.Id);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
            }
        }

        /// <summary>
        /// Each stream is created only when local media has that track. Otherwise null is passed,
        /// and the connection carries no stream of that kind. Returns null if setup throws.
        /// </summary>
        public Future<Object> CreateUpstreamConnection(Channel channel, Action<ManagedConnection> OnStateChangeCallback)
        {
            try
            {
                VideoStream videoStream = null;
                AudioStream audioStream = null;
                if (_localMedia != null && _localMedia.AudioTrack != null)
                {
                    audioStream = new AudioStream(_localMedia);
                }
                if (_localMedia != null && _localMedia.VideoTrack != null)
                {
                    videoStream = new VideoStream(_localMedia);
                    // Simulcast sends a primary and a secondary encoding of the local video.
                    videoStream.SimulcastMode = SimulcastMode.PrimaryAndSecondary;
                }

                _upstreamConnection = channel.CreateSfuUpstreamConnection(audioStream, videoStream);
                _upstreamConnection.OnStateChange += (connection) =>
                {
                    OnStateChangeCallback(connection);
                };
                // False keeps LiveSwitch's automatic ICE server list in use. The tag labels the
                // connection for the state-change callback.
                _upstreamConnection.DisableAutomaticIceServers = false;
                _upstreamConnection.Tag = "upstream";

                return _upstreamConnection.Open();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
                return null;
            }


        }

        /// <summary>
        /// Runs on the main thread because it creates an Android view for the remote video and adds
        /// it to the layout. The Future from Open is passed back through the Task, and any
        /// exception results in null.
        /// </summary>
        public async Task<Future<Object>> CreateDownstreamConnection(Channel channel, ConnectionInfo connectionInfo, Action<ManagedConnection> OnStateChangeCallback)
        {
            try
            {
                return await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    var context = Application.Context;
                    var disableAudio = false;
                    var disableVideo = false;
                    var aecContext = new AecContext();
                    // The field holds only the most recently created remote media, and that is the
                    // one StopRemoteMedia later removes.
                    _remoteMedia = new RemoteMedia(context, disableAudio, disableVideo, aecContext);
                    //Add view to the layout manager
                    _layoutManager.AddRemoteView(_remoteMedia.Id, new RemoteVideoView(_remoteMedia.View));

                    // Streams exist only for the media kinds the remote connection advertises. A
                    // connection with audio but no video gets a null video stream.
                    var remoteAudioStream = GetRemoteAudioStream(connectionInfo, _remoteMedia);
                    var remoteVideoStream = GetRemoteVideoStream(connectionInfo, _remoteMedia);

                    _downstreamConnection = channel.CreateSfuDownstreamConnection(connectionInfo, remoteAudioStream, remoteVideoStream);
                    _downstreamConnection.OnStateChange += (connection) =>
                    {
                        OnStateChangeCallback(connection);
                    };
                    _downstreamConnection.DisableAutomaticIceServers = false;
                    _downstreamConnection.Tag = "downstream";
                    return _downstreamConnection.Open();
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
                return null;
            }
        }

        /// <summary>
        /// The closes are started but not awaited, and each field is cleared only when its close
        /// completes. CloseAll on the channel then runs immediately.
        /// </summary>
        public void CloseConnections(Channel channel)
        {
            try
            {
                if (_downstreamConnection != null)
                    _downstreamConnection.Close().Then(obj =>
                    {
                        _downstreamConnection = null;
                    });
                if (_upstreamConnection != null)
                    _upstreamConnection.Close().Then(obj =>
                    {
                        _upstreamConnection = null;
                    });
                if (channel != null)
                    channel.CloseAll();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
            }
        }

        /// <summary>
        /// Posted to the main thread because it removes an Android view. It does nothing once the
        /// remote media has already been cleared.
        /// </summary>
        public void StopRemoteMedia()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (_remoteMedia != null)
                    {
                        if (_layoutManager != null)
                            _layoutManager.RemoveRemoteView(_remoteMedia.Id);
                        _remoteMedia.Destroy();
                        _remoteMedia = null;
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackgroundNative(e);
                }
            });
        }

        public AudioStream GetRemoteAudioStream(ConnectionInfo connection, RemoteMedia rm)
        {
            try
            {
                AudioStream remoteAudioStream = null;
                if (connection.HasAudio)
                {
                    remoteAudioStream = new AudioStream(rm);
                }
                return remoteAudioStream;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
                return null;
            }
        }

        public VideoStream GetRemoteVideoStream(ConnectionInfo connection, RemoteMedia rm)
        {
            try
            {
                VideoStream remoteVideoStream = null;
                if (connection.HasVideo)
                    remoteVideoStream = new VideoStream((RemoteMedia)(rm));
                return remoteVideoStream;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
                return null;
            }
        }

        /// <summary>
        /// The id is an index into the video inputs collected in CreateLocalMedia. If that list has
        /// not arrived yet, or the index is out of range, the exception is caught and reported.
        /// </summary>
        public void ToggleCameraInputSource(int id)
        {
            try
            {
                if (_localMedia != null)
                {
                    _localMedia.VideoTrack.Source.ChangeInput(_localInputs[id]);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
            }
        }

        /// <summary>
        /// Muting goes through the upstream connection's config and takes effect by updating the
        /// connection with it. Returns null when there is no upstream connection.
        /// </summary>
        public Future<Object> SetAudioMuted(bool audioMuted)
        {
            try
            {
                if (_upstreamConnection != null)
                {
                    var config = _upstreamConnection.Config;
                    config.LocalAudioMuted = audioMuted;

                    return _upstreamConnection.Update(config);
                }
                return null;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
                return null;
            }
        }

        /// <summary>
        /// Mutes or unmutes the local video track itself, then updates the upstream connection with
        /// its current config. Returns null when there is no upstream connection or when an
        /// exception is caught.
        /// </summary>
        public Future<Object> SetVideoDisabled(bool videoDisabled)
        {
            try
            {
                if (_upstreamConnection != null)
                {
                    if (videoDisabled)
                    {
                        _localMedia.VideoMuted = true;
                    }
                    else
                    {
                        _localMedia.VideoMuted = false;
                    }

                    var config = _upstreamConnection.Config;
                    return _upstreamConnection.Update(config);
                }
                return null;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackgroundNative(e);
                return null;
            }
        }

        /// <summary>
        /// Returns null without sending when there is no channel.
        /// </summary>
        public Future<Object> SendMessage(Channel channel, string message)
        {
            if (channel != null)
                return channel.SendMessage(message);
            return null;
        }
    }

    /// <summary>
    /// Lets a Xamarin.Forms RemoteVideoView display the native Android view it wraps.
    /// </summary>
    public class RemoteVideoViewRenderer : ViewRenderer<RemoteVideoView, Android.Views.View>
    {
        public RemoteVideoViewRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<RemoteVideoView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // The renderer shows the wrapped native view directly, without creating one of its
                // own.
                SetNativeControl(e.NewElement.NativeView);
            }
        }
    }

    /// <summary>
    /// Wraps a native Android view so the Forms layout can hold it. Its renderer supplies the
    /// display.
    /// </summary>
    public class RemoteVideoView : Xamarin.Forms.View
    {
        public Android.Views.View NativeView { get; set; }

        public RemoteVideoView(Android.Views.View view)
        {
            NativeView = view;
        }
    }

    /// <summary>
    /// Does the same for the local camera preview as RemoteVideoViewRenderer does for remote video.
    /// </summary>
    public class LocalVideoViewRenderer : ViewRenderer<LocalVideoView, Android.Views.View>
    {
        public LocalVideoViewRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<LocalVideoView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                SetNativeControl(e.NewElement.NativeView);
            }
        }
    }

    public class LocalVideoView : Xamarin.Forms.View
    {
        public Android.Views.View NativeView { get; set; }

        public LocalVideoView(Android.Views.View view)
        {
            NativeView = view;
        }
    }

    /// <summary>
    /// Remote media whose factory overrides choose the Android playback sink, the decoders,
    /// Matroska recorders and an OpenGL view sink.
    /// </summary>
    public class RemoteMedia : RtcRemoteMedia<Android.Widget.FrameLayout>
    {
        private Android.Content.Context context;

        public RemoteMedia(Android.Content.Context context, bool disableAudio, bool disableVideo, AecContext aecContext) : base(disableAudio, disableVideo, aecContext)
        {
            // The context is stored before Initialize because CreateViewSink needs it to build the
            // OpenGL sink.
            this.context = context;
            Initialize();
        }

        protected override AudioSink CreateAudioRecorder(AudioFormat inputFormat)
        {
            // The recording file name is built from the media id and the lowercased format name.
            // For id "m1" and format "Opus" it is "m1-remote-audio-opus.mkv".
            return new FM.LiveSwitch.Matroska.AudioSink(Id + "-remote-audio-" + inputFormat.Name.ToLower() + ".mkv");
        }

        protected override AudioSink CreateAudioSink(AudioConfig config)
        {
            return new AudioTrackSink(config);
        }

        protected override AudioDecoder CreatePcmaDecoder(AudioConfig config)
        {
            return new FM.LiveSwitch.Pcma.Decoder(config);
        }

        protected override AudioDecoder CreatePcmuDecoder(AudioConfig config)
        {
            return new FM.LiveSwitch.Pcmu.Decoder(config);
        }

        protected override VideoDecoder CreateH264Decoder()
        {
            // Returning null provides no H.264 decoder from this class.
            return null;
        }

        protected override VideoPipe CreateImageConverter(VideoFormat outputFormat)
        {
            return new FM.LiveSwitch.Yuv.ImageConverter(outputFormat);
        }

        protected override AudioDecoder CreateOpusDecoder(AudioConfig config)
        {
            return new Decoder(config);
        }

        protected override VideoSink CreateVideoRecorder(VideoFormat inputFormat)
        {
            return new FM.LiveSwitch.Matroska.VideoSink(Id + "-remote-video-" + inputFormat.Name.ToLower() + ".mkv");
        }

        protected override ViewSink<Android.Widget.FrameLayout> CreateViewSink()
        {
            // Contain scales the video to fit inside the view.
            return new OpenGLSink(context, LayoutScale.Contain);
        }

        protected override VideoDecoder CreateVp8Decoder()
        {
            return new FM.LiveSwitch.Vp8.Decoder();
        }

        protected override VideoDecoder CreateVp9Decoder()
        {
            return new FM.LiveSwitch.Vp9.Decoder();
        }
    }
}
