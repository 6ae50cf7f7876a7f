// Stand-in for the FM.LiveSwitch SDK's Android part (FM.LiveSwitch.Android: audio capture/playback and the OpenGL
// view sink) and its codec and processing libraries (FM.LiveSwitch.Opus, .Pcma, .Pcmu, .Vp8, .Vp9, .Yuv, .Matroska,
// .AudioProcessing). No registry here serves them, and this machine has no audio device or GPU: they are the parts
// a media pipeline is built from, doing no signal work.
using System;
using Android.Content;
using Android.Widget;

namespace FM.LiveSwitch.Android
{
    public class AudioTrackSink : AudioSink
    {
        public AudioTrackSink(AudioConfig config) { Config = config ?? throw new ArgumentNullException(nameof(config)); }

        public AudioConfig Config { get; }

        /// <summary>Playback buffer delay in ms: two 10 ms frames of the device's output buffer.</summary>
        public static int getBufferDelay(AudioConfig config) => config == null ? throw new ArgumentNullException(nameof(config)) : 20;
    }

    public class AudioRecordSource
    {
        /// <summary>Capture buffer delay in ms: two 10 ms frames of the device's input buffer.</summary>
        public static int getBufferDelay(AudioConfig config) => config == null ? throw new ArgumentNullException(nameof(config)) : 20;
    }

    /// <summary>Shows remote video in a FrameLayout, scaled as asked.</summary>
    public class OpenGLSink : ViewSink<FrameLayout>
    {
        public OpenGLSink(Context context, LayoutScale viewScale)
        {
            View = new FrameLayout(context);
            ViewScale = viewScale;
        }

        public LayoutScale ViewScale { get; }
    }
}

namespace FM.LiveSwitch.AudioProcessing
{
    public class AecProcessor : AecPipe
    {
        public AecProcessor(AudioConfig config, int tailLength)
        {
            Config = config ?? throw new ArgumentNullException(nameof(config));
            TailLength = tailLength;
        }

        public AudioConfig Config { get; }

        /// <summary>The echo tail the canceller covers, in ms.</summary>
        public int TailLength { get; }
    }
}

namespace FM.LiveSwitch.Opus
{
    public class Decoder : AudioDecoder
    {
        public Decoder(AudioConfig config) { Config = config; }

        public AudioConfig Config { get; }
    }
}

namespace FM.LiveSwitch.Pcma
{
    public class Decoder : AudioDecoder
    {
        public Decoder(AudioConfig config) { Config = config; }

        public AudioConfig Config { get; }
    }
}

namespace FM.LiveSwitch.Pcmu
{
    public class Decoder : AudioDecoder
    {
        public Decoder(AudioConfig config) { Config = config; }

        public AudioConfig Config { get; }
    }
}

namespace FM.LiveSwitch.Vp8
{
    public class Decoder : VideoDecoder
    {
    }
}

namespace FM.LiveSwitch.Vp9
{
    public class Decoder : VideoDecoder
    {
    }
}

namespace FM.LiveSwitch.Yuv
{
    public class ImageConverter : VideoPipe
    {
        public ImageConverter(VideoFormat outputFormat) { OutputFormat = outputFormat; }

        public VideoFormat OutputFormat { get; }
    }
}

namespace FM.LiveSwitch.Matroska
{
    /// <summary>Records audio to a Matroska file; nothing is recorded here.</summary>
    public class AudioSink : FM.LiveSwitch.AudioSink
    {
        public AudioSink(string path) { Path = path; }

        public string Path { get; }
    }

    /// <summary>Records video to a Matroska file; nothing is recorded here.</summary>
    public class VideoSink : FM.LiveSwitch.VideoSink
    {
        public VideoSink(string path) { Path = path; }

        public string Path { get; }
    }
}
