// Stand-in for the FM.LiveSwitch SDK's media types that the Android head uses (no registry here serves the SDK).
// There is no media engine on this machine: media objects are built from the factory methods a subclass gives,
// as the SDK builds them, and carry no audio or video.
using System;
using System.Collections.Generic;

namespace FM.LiveSwitch
{
    public delegate void Action2<T1, T2>(T1 p1, T2 p2);

    public class AudioConfig
    {
        public AudioConfig(int clockRate, int channelCount)
        {
            if (clockRate <= 0) throw new ArgumentOutOfRangeException(nameof(clockRate));
            if (channelCount <= 0) throw new ArgumentOutOfRangeException(nameof(channelCount));
            ClockRate = clockRate;
            ChannelCount = channelCount;
        }

        public int ClockRate { get; }
        public int ChannelCount { get; }
    }

    public class AudioFormat
    {
        public AudioFormat(string name, AudioConfig config)
        {
            Name = name;
            Config = config;
        }

        public string Name { get; }
        public AudioConfig Config { get; }
    }

    public class VideoFormat
    {
        public VideoFormat(string name) { Name = name; }

        public static VideoFormat I420 { get; } = new VideoFormat("I420");

        public string Name { get; }
    }

    /// <summary>A stage of a media pipeline.</summary>
    public abstract class MediaElement
    {
        public bool IsDestroyed { get; private set; }

        public virtual void Destroy() { IsDestroyed = true; }
    }

    public abstract class AudioSink : MediaElement { }
    public abstract class AudioPipe : MediaElement { }
    public abstract class AudioDecoder : AudioPipe { }
    public abstract class AecPipe : AudioPipe { }
    public abstract class VideoSink : MediaElement { }
    public abstract class VideoPipe : MediaElement { }
    public abstract class VideoDecoder : VideoPipe { }

    public abstract class ViewSink<TView> : VideoSink
    {
        public TView View { get; protected set; }
    }

    public enum LayoutScale
    {
        Contain,
        Cover,
        Stretch,
    }

    public enum SimulcastMode
    {
        Disabled,
        PrimaryAndSecondary,
    }

    public class SourceInput
    {
        public SourceInput(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
    }

    public class VideoSource : MediaElement
    {
        public SourceInput Input { get; private set; }

        /// <summary>Switches the source to another input (a camera); the future settles at once.</summary>
        public Future<object> ChangeInput(SourceInput input)
        {
            var promise = new Promise<object>();
            Input = input ?? throw new ArgumentNullException(nameof(input));
            promise.Resolve(null);
            return promise;
        }
    }

    public class LocalAudioTrack
    {
    }

    public class LocalVideoTrack
    {
        public LocalVideoTrack(VideoSource source) { Source = source; }

        public VideoSource Source { get; }
    }

    /// <summary>The echo canceller shared by the local and remote media of a call.</summary>
    public abstract class AecContext
    {
        AecPipe processor;
        readonly Dictionary<int, AudioSink> outputMixerSinks = new Dictionary<int, AudioSink>();

        public AecPipe Processor => processor ??= CreateProcessor();

        public AudioSink GetOutputMixerSink(AudioConfig config)
        {
            lock (outputMixerSinks)
            {
                int key = config.ClockRate * 16 + config.ChannelCount;
                if (!outputMixerSinks.TryGetValue(key, out var sink))
                    outputMixerSinks[key] = sink = CreateOutputMixerSink(config);
                return sink;
            }
        }

        protected abstract AecPipe CreateProcessor();

        protected abstract AudioSink CreateOutputMixerSink(AudioConfig audioConfig);
    }

    public abstract class Media
    {
        readonly List<MediaElement> elements = new List<MediaElement>();

        public string Id { get; } = Guid.NewGuid().ToString("N");

        public bool IsDestroyed { get; private set; }

        protected T Keep<T>(T element) where T : MediaElement
        {
            if (element != null)
                lock (elements) elements.Add(element);
            return element;
        }

        public virtual void Destroy()
        {
            lock (elements)
            {
                foreach (var element in elements)
                    element.Destroy();
                elements.Clear();
            }
            IsDestroyed = true;
        }
    }

    public abstract class RemoteMedia : Media
    {
    }

    /// <summary>
    /// Remote media whose parts come from the subclass's factory methods: Initialize builds the audio side (sink and
    /// the Opus/PCMA/PCMU decoders) unless audio is disabled, and the video side (view sink, VP8/VP9/H.264 decoders,
    /// image converter) unless video is disabled. Recorders are made only when recording is on (never here).
    /// </summary>
    public abstract class RtcRemoteMedia<TView> : RemoteMedia
    {
        readonly bool disableAudio;
        readonly bool disableVideo;

        protected RtcRemoteMedia(bool disableAudio, bool disableVideo, AecContext aecContext)
        {
            this.disableAudio = disableAudio;
            this.disableVideo = disableVideo;
            AecContext = aecContext;
        }

        public AecContext AecContext { get; }

        public TView View { get; private set; }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// The parts are only built and kept so that Destroy can release them. No audio or video
        /// track is formed from them, unlike the SDK, which joins these elements into the remote
        /// media's tracks.
        /// </summary>
        protected void Initialize()
        {
            if (IsInitialized)
                throw new InvalidOperationException("The media is already initialized.");
            if (!disableAudio)
            {
                var opus = new AudioConfig(48000, 2);
                var pcm = new AudioConfig(8000, 1);
                Keep(CreateAudioSink(opus));
                Keep(CreateOpusDecoder(opus));
                Keep(CreatePcmaDecoder(pcm));
                Keep(CreatePcmuDecoder(pcm));
            }
            if (!disableVideo)
            {
                var viewSink = Keep(CreateViewSink());
                if (viewSink != null)
                    View = viewSink.View;
                Keep(CreateVp8Decoder());
                Keep(CreateVp9Decoder());
                Keep(CreateH264Decoder());
                Keep(CreateImageConverter(VideoFormat.I420));
            }
            IsInitialized = true;
        }

        protected abstract AudioSink CreateAudioRecorder(AudioFormat inputFormat);
        protected abstract AudioSink CreateAudioSink(AudioConfig config);
        protected abstract AudioDecoder CreateOpusDecoder(AudioConfig config);
        protected abstract AudioDecoder CreatePcmaDecoder(AudioConfig config);
        protected abstract AudioDecoder CreatePcmuDecoder(AudioConfig config);
        protected abstract VideoSink CreateVideoRecorder(VideoFormat inputFormat);
        protected abstract ViewSink<TView> CreateViewSink();
        protected abstract VideoDecoder CreateVp8Decoder();
        protected abstract VideoDecoder CreateVp9Decoder();
        protected abstract VideoDecoder CreateH264Decoder();
        protected abstract VideoPipe CreateImageConverter(VideoFormat outputFormat);
    }

    public class AudioStream
    {
        public AudioStream(LocalMedia localMedia) { LocalMedia = localMedia ?? throw new ArgumentNullException(nameof(localMedia)); }

        public AudioStream(RemoteMedia remoteMedia) { RemoteMedia = remoteMedia ?? throw new ArgumentNullException(nameof(remoteMedia)); }

        public LocalMedia LocalMedia { get; }
        public RemoteMedia RemoteMedia { get; }
    }

    public class VideoStream
    {
        public VideoStream(LocalMedia localMedia) { LocalMedia = localMedia ?? throw new ArgumentNullException(nameof(localMedia)); }

        public VideoStream(RemoteMedia remoteMedia) { RemoteMedia = remoteMedia ?? throw new ArgumentNullException(nameof(remoteMedia)); }

        public LocalMedia LocalMedia { get; }
        public RemoteMedia RemoteMedia { get; }
        public SimulcastMode SimulcastMode { get; set; }
    }
}
