// Stand-in for Mono.Android's Android.Graphics bitmap types (the device's image decoder/encoder). No registry here
// serves Mono.Android. Images are decoded, scaled, rotated and encoded with SkiaSharp.
using System;
using System.IO;
using Android.Runtime;
using SkiaSharp;

namespace Android.Graphics
{
    [Register("android/graphics/Bitmap", DoNotGenerateAcw = true)]
    public sealed class Bitmap : Java.Lang.Object
    {
        SKBitmap pixels;

        internal Bitmap(SKBitmap pixels) { this.pixels = pixels; }

        SKBitmap Pixels => pixels ?? throw new Java.Lang.IllegalStateException("Can't use a recycled bitmap");

        /// <summary>
        /// Reading the size of a recycled bitmap throws here through Pixels, whereas Android only
        /// logs a warning and still returns the size.
        /// </summary>
        public int Width => Pixels.Width;

        public int Height => Pixels.Height;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (src == null) throw new ArgumentNullException(nameof(src));
            if (dstWidth <= 0 || dstHeight <= 0)
                throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            var scaled = src.Pixels.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? SKFilterQuality.Medium : SKFilterQuality.None);
            return new Bitmap(scaled);
        }

        /// <summary>A copy of the source region with the matrix applied (here: its rotation).</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            var region = new SKBitmap(width, height);
            if (!source.Pixels.ExtractSubset(region, new SKRectI(x, y, x + width, y + height)))
                throw new Java.Lang.IllegalArgumentException("x + width must be <= bitmap.width()");
            // Only the matrix's accumulated rotation is applied and the filter flag is ignored,
            // whereas Android applies the full matrix, including scale, skew and translation, and
            // filters when asked.
            float degrees = m == null ? 0 : m.Rotation;
            var bounds = SKMatrix.CreateRotationDegrees(degrees).MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height));
            using (var canvas = new SKCanvas(result))
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.RotateDegrees(degrees);
                canvas.DrawBitmap(region, 0, 0);
            }
            region.Dispose();
            return new Bitmap(result);
        }

        /// <summary>
        /// Quality is not range-checked here, whereas Android throws IllegalArgumentException when
        /// it lies outside 0 to 100.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            using var data = Pixels.Encode(format.Format, quality);
            if (data == null)
                return false;
            data.SaveTo(stream);
            return true;
        }

        public void Recycle()
        {
            pixels?.Dispose();
            pixels = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Recycle();
            base.Dispose(disposing);
        }

        [Register("android/graphics/Bitmap$CompressFormat", DoNotGenerateAcw = true)]
        public sealed class CompressFormat : Java.Lang.Enum
        {
            CompressFormat(string name, int ordinal, SKEncodedImageFormat format) : base(name, ordinal) { Format = format; }

            internal SKEncodedImageFormat Format { get; }

            public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG", 0, SKEncodedImageFormat.Jpeg);
        }
    }

    [Register("android/graphics/BitmapFactory", DoNotGenerateAcw = true)]
    public class BitmapFactory : Java.Lang.Object
    {
        /// <summary>Decodes the image file; null when the file is missing or isn't an image.</summary>
        public static Bitmap DecodeFile(string pathName)
        {
            if (pathName == null || !File.Exists(pathName))
                return null;
            var decoded = SKBitmap.Decode(pathName);
            return decoded == null ? null : new Bitmap(decoded);
        }

        /// <summary>No resources are packaged on this machine, so nothing decodes (null, as Android answers).</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => null;
    }

    [Register("android/graphics/Matrix", DoNotGenerateAcw = true)]
    public class Matrix : Java.Lang.Object
    {
        public Matrix() { }

        internal float Rotation { get; private set; }

        public bool PostRotate(float degrees)
        {
            Rotation = (Rotation + degrees) % 360f;
            return true;
        }
    }

    /// <summary>A packed ARGB color.</summary>
    public struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }

        public Color(byte r, byte g, byte b, byte a) { argb = (a << 24) | (r << 16) | (g << 8) | b; }

        public static Color Transparent => new Color(0);

        public static implicit operator int(Color color) => color.argb;

        public int ToArgb() => argb;
    }
}
