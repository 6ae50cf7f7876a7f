/*
 * Tests ImageHelper with SkiaSharp images and Android mock content providers. RotateImage gets a
 * temp JPEG that carries an EXIF orientation. GetRealPathFromURI gets media and documents URIs,
 * resolved through a mock resolver reached via Essentials' current activity. The mock records its
 * queries so the lookup order can be checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Test.Mock;
using JaltaRix.Droid.Helpers;
using SkiaSharp;
using Xunit;

namespace JaltaRix.Tests.Droid
{
    /// <summary>ImageHelper: picked files' content URIs to paths, and the upload copy's scale and EXIF turn.</summary>
    [Collection("Settings")]
    public class ImageHelperTests
    {
        [Fact]
        public void RotateImage_ScalesThenTurnsByExifOrientation_AndGivesTheFileBackWhenScalingFails()
        {
            var path = Path.Combine(Path.GetTempPath(), "imagehelper-" + System.Guid.NewGuid().ToString("N") + ".jpg");
            // An 8 by 4 image carrying orientation 6.
            File.WriteAllBytes(path, JpegWithOrientation(8, 4, orientation: 6));
            try
            {
                // Scaling by 0.5 gives 4 by 2, and turning for orientation 6 swaps the sides to 2
                // by 4.
                using var turned = SKBitmap.Decode(ImageHelper.RotateImage(path, 0.5f));
                Assert.Equal((2, 4), (turned.Width, turned.Height));

                // 8 x 0.1 truncates to 0 pixels: the original bytes come back unchanged.
                Assert.Equal(File.ReadAllBytes(path), ImageHelper.RotateImage(path, 0.1f));
            }
            finally
            {
                // The temp file is deleted even when an assertion fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void GetRealPathFromURI_ReadsData_OrLooksUpTheDocumentIdInternalThenExternal_NullWhenNoProvider()
        {
            // Tables are keyed by URI: the images and video tables hold ids 42 and 7, and a table
            // for the exact item URI ending in 5 holds id 5. No internal tables are added, so
            // internal lookups return no rows.
            var media = new MediaTables();
            media.Rows["content://media/external/images/media"] = new Dictionary<string, string> { ["42"] = "/sdcard/DCIM/kid.jpg" };
            media.Rows["content://media/external/video/media"] = new Dictionary<string, string> { ["7"] = "/sdcard/DCIM/clip.mp4" };
            media.Rows["content://media/external/images/media/5"] = new Dictionary<string, string> { ["5"] = "/sdcard/Pictures/five.jpg" };
            var activity = new ResolverActivity();
            activity.Resolver.AddProvider("media", media);
            // The documents provider answers without a _data column, so paths for documents URIs
            // have to come from the media tables.
            activity.Resolver.AddProvider("com.android.providers.media.documents", new DocumentsWithoutData());
            Xamarin.Essentials.Platform.Init(activity, null);

            // A plain media URI is queried directly, and its _data value is returned.
            Assert.Equal("/sdcard/Pictures/five.jpg", ImageHelper.GetRealPathFromURI(Android.Net.Uri.Parse("content://media/external/images/media/5")));
            // The document id image:42 (%3A is an encoded colon) leads to row 42 of the images
            // tables, trying internal before external.
            Assert.Equal("/sdcard/DCIM/kid.jpg", ImageHelper.GetRealPathFromURI(Android.Net.Uri.Parse("content://com.android.providers.media.documents/document/image%3A42")));
            Assert.Equal("/sdcard/DCIM/clip.mp4", ImageHelper.GetRealPathFromURI(Android.Net.Uri.Parse("content://com.android.providers.media.documents/document/video%3A7")));
            // The recorded order is the direct query, then internal and external images, then
            // internal and external video. Queries to the documents provider are not recorded
            // here.
            Assert.Equal(new[] { "content://media/external/images/media/5",
                                 "content://media/internal/images/media", "content://media/external/images/media",
                                 "content://media/internal/video/media", "content://media/external/video/media" }, media.Queried);
            // A URI whose authority has no registered provider gives null.
            Assert.Null(ImageHelper.GetRealPathFromURI(Android.Net.Uri.Parse("content://com.other.app/files/1")));
        }

        sealed class ResolverActivity : Activity
        {
            public readonly MockContentResolver Resolver = new MockContentResolver();

            /// <summary>
            /// Overriding ContentResolver sends every lookup made through this activity to the mock
            /// resolver.
            /// </summary>
            public override ContentResolver ContentResolver => Resolver;
        }

        /// <summary>The media tables: per table URI, _id to _data; "_id=?" picks the row.</summary>
        sealed class MediaTables : ContentProvider
        {
            /// <summary>
            /// Per table URI, a map from _id to _data path.
            /// </summary>
            public readonly Dictionary<string, Dictionary<string, string>> Rows = new Dictionary<string, Dictionary<string, string>>();
            /// <summary>
            /// Each queried URI, in order, for the lookup-order assertion.
            /// </summary>
            public readonly List<string> Queried = new List<string>();

            public override ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
            {
                Queried.Add(uri.ToString());
                // When no projection is given, the cursor has _id and _data columns.
                var cursor = new MatrixCursor(projection ?? new[] { "_id", "_data" });
                // An unknown URI gives an empty cursor. With selection "_id=?" only the row whose
                // id equals the first argument is kept; otherwise every row is returned.
                if (Rows.TryGetValue(uri.ToString(), out var table))
                    foreach (var row in table.Where(r => selection != "_id=?" || r.Key == selectionArgs[0]))
                        cursor.AddRow((projection ?? new[] { "_id", "_data" }).Select(c => (object)(c == "_id" ? row.Key : row.Value)).ToArray());
                return cursor;
            }

            public override string GetType(Android.Net.Uri uri) => "image/jpeg";
        }

        /// <summary>A documents provider: it names the document but has no _data column.</summary>
        sealed class DocumentsWithoutData : ContentProvider
        {
            public override ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
            {
                var cursor = new MatrixCursor(new[] { "document_id", "_display_name" });
                // PathSegments[1] is the decoded document id, for example image:42 for a URI
                // ending in document/image%3A42.
                cursor.AddRow(new object[] { uri.PathSegments[1], "picked" });
                return cursor;
            }

            public override string GetType(Android.Net.Uri uri) => null;
        }

        /// <summary>A JPEG of the given size with an EXIF APP1 segment holding only the orientation tag.</summary>
        static byte[] JpegWithOrientation(int width, int height, ushort orientation)
        {
            using var bitmap = new SKBitmap(width, height);
            bitmap.Erase(SKColors.Teal);
            // JPEG bytes at quality 90 from a plain bitmap; the EXIF segment is spliced into these
            // bytes.
            var jpeg = bitmap.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray();
            var tiff = new byte[] { 0x4D, 0x4D, 0x00, 0x2A, 0, 0, 0, 8, 0, 1, 0x01, 0x12, 0, 3, 0, 0, 0, 1,
                                    (byte)(orientation >> 8), (byte)orientation, 0, 0, 0, 0, 0, 0 };
            var exif = new byte[] { 0x45, 0x78, 0x69, 0x66, 0, 0 }.Concat(tiff).ToArray();
            // The segment length counts its own two length bytes: exif here is 6 + 26 = 32 bytes,
            // so the length is 34.
            int length = exif.Length + 2;
            // The length is written big-endian, high byte first, as JPEG segment lengths are.
            var app1 = new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }.Concat(exif);
            // The APP1 segment goes straight after the first two bytes, the JPEG start marker,
            // ahead of everything else SkiaSharp wrote.
            return jpeg.Take(2).Concat(app1).Concat(jpeg.Skip(2)).ToArray();
        }
    }
}
