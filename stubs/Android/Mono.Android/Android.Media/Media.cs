// Stand-in for Mono.Android's Android.Media types used by the app: audio attributes and focus, ringtones, and the
// EXIF reader. No registry here serves Mono.Android. The EXIF orientation is read from the image file with SkiaSharp.
using System;
using Android.Runtime;
using SkiaSharp;

namespace Android.Media
{
    public enum AudioContentType
    {
        Sonification = 4,
    }

    public enum AudioUsageKind
    {
        Alarm = 4,
    }

    public enum AudioFocus
    {
        Gain = 1,
        Loss = -1,
    }

    public enum RingtoneType
    {
        Ringtone = 1,
    }

    /// <summary>EXIF orientation values.</summary>
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8,
    }

    [Register("android/media/AudioAttributes", DoNotGenerateAcw = true)]
    public sealed class AudioAttributes : Java.Lang.Object
    {
        AudioAttributes(AudioUsageKind usage, AudioContentType contentType)
        {
            Usage = usage;
            ContentType = contentType;
        }

        public AudioUsageKind Usage { get; }
        public AudioContentType ContentType { get; }

        [Register("android/media/AudioAttributes$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            AudioUsageKind usage;
            AudioContentType contentType;

            public Builder() { }

            public Builder SetUsage(AudioUsageKind usage) { this.usage = usage; return this; }
            public Builder SetContentType(AudioContentType contentType) { this.contentType = contentType; return this; }
            public AudioAttributes Build() => new AudioAttributes(usage, contentType);
        }
    }

    [Register("android/media/AudioManager", DoNotGenerateAcw = true)]
    public class AudioManager : Java.Lang.Object
    {
        [Register("android/media/AudioManager$OnAudioFocusChangeListener", "", "Android.Media.AudioManager/IOnAudioFocusChangeListenerInvoker")]
        public interface IOnAudioFocusChangeListener : IJavaObject, IDisposable
        {
            void OnAudioFocusChange([GeneratedEnum] AudioFocus focusChange);
        }
    }

    [Register("android/media/RingtoneManager", DoNotGenerateAcw = true)]
    public class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
            type == RingtoneType.Ringtone ? Android.Net.Uri.Parse("content://settings/system/ringtone") : null;
    }

    [Register("android/media/Image", DoNotGenerateAcw = true)]
    public abstract class Image : Java.Lang.Object
    {
    }

    [Register("android/media/ExifInterface", DoNotGenerateAcw = true)]
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        readonly int orientation;

        /// <summary>Reads the image file's EXIF data; a file without EXIF has no tags.</summary>
        public ExifInterface(string filename)
        {
            if (filename == null) throw new ArgumentNullException(nameof(filename));
            if (!System.IO.File.Exists(filename)) throw new Java.IO.FileNotFoundException(filename);
            using var codec = SKCodec.Create(filename);
            // SkiaSharp reports the top-left origin, value 1, when a file has no orientation tag,
            // so such a file answers Normal here, where Android would return the caller's default.
            orientation = codec == null ? 0 : (int)codec.EncodedOrigin;
        }

        /// <summary>
        /// Only the orientation tag is read and any other tag gives defaultValue, unlike Android,
        /// which reads every tag the file holds.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue)
        {
            if (tag == TagOrientation && orientation > 0)
                return orientation;
            return defaultValue;
        }
    }
}

namespace Java.IO
{
    [Register("java/io/IOException", DoNotGenerateAcw = true)]
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    [Register("java/io/FileNotFoundException", DoNotGenerateAcw = true)]
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}
