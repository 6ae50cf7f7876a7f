// Stand-in for Mono.Android's Android.Provider types (the device's media and document providers, system settings).
// No registry here serves Mono.Android.
using System;
using Android.Runtime;

namespace Android.Provider
{
    [Register("android/provider/DocumentsContract", DoNotGenerateAcw = true)]
    public sealed class DocumentsContract : Java.Lang.Object
    {
        /// <summary>
        /// The document id of a document URI: the segment after "document" (content://authority/document/id or
        /// content://authority/tree/x/document/id). Any other URI is not a document URI.
        /// </summary>
        public static string GetDocumentId(Android.Net.Uri documentUri)
        {
            if (documentUri == null) throw new ArgumentNullException(nameof(documentUri));
            var paths = documentUri.PathSegments;
            if (paths.Count >= 2 && paths[0] == "document")
                return paths[1];
            if (paths.Count >= 4 && paths[0] == "tree" && paths[2] == "document")
                return paths[3];
            throw new Java.Lang.IllegalArgumentException("Invalid URI: " + documentUri);
        }
    }

    [Register("android/provider/MediaStore", DoNotGenerateAcw = true)]
    public sealed class MediaStore : Java.Lang.Object
    {
        public sealed class MediaColumns
        {
            public const string Data = "_data";
            public const string Id = "_id";
        }

        public sealed class Images
        {
            public sealed class Media
            {
                /// <summary>
                /// Each read parses a new Uri object, where Android hands out one constant; the
                /// stub Uri compares by text, so Equals still holds between them.
                /// </summary>
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
                public static Android.Net.Uri InternalContentUri => Android.Net.Uri.Parse("content://media/internal/images/media");
            }
        }

        public sealed class Video
        {
            public sealed class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media");
                public static Android.Net.Uri InternalContentUri => Android.Net.Uri.Parse("content://media/internal/video/media");
            }
        }
    }

    [Register("android/provider/Settings", DoNotGenerateAcw = true)]
    public sealed class Settings : Java.Lang.Object
    {
        public const string ActionFingerprintEnroll = "android.settings.FINGERPRINT_ENROLL";
    }
}
