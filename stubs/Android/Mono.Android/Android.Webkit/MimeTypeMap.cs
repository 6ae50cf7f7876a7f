// Stand-in for Mono.Android's Android.Webkit.MimeTypeMap (the device's extension / MIME type table). No registry here
// serves Mono.Android. The table holds the common types a phone knows.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Android.Webkit
{
    [Register("android/webkit/MimeTypeMap", DoNotGenerateAcw = true)]
    public sealed class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// This table is fixed and small. Android's platform table knows many more extensions, so
        /// an extension missing here gives null, where a device may give a type.
        /// </summary>
        static readonly Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif",
            ["bmp"] = "image/bmp", ["webp"] = "image/webp", ["heic"] = "image/heic", ["heif"] = "image/heif",
            ["mp4"] = "video/mp4", ["3gp"] = "video/3gpp", ["mov"] = "video/quicktime", ["webm"] = "video/webm",
            ["mp3"] = "audio/mpeg", ["m4a"] = "audio/mp4", ["wav"] = "audio/x-wav", ["aac"] = "audio/aac",
            ["pdf"] = "application/pdf", ["txt"] = "text/plain", ["csv"] = "text/csv", ["htm"] = "text/html", ["html"] = "text/html",
            ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel", ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["ppt"] = "application/vnd.ms-powerpoint", ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation",
            ["zip"] = "application/zip", ["rtf"] = "application/rtf",
        };

        static readonly Lazy<MimeTypeMap> singleton = new Lazy<MimeTypeMap>(() => new MimeTypeMap());

        MimeTypeMap() { }

        public static MimeTypeMap Singleton => singleton.Value;

        /// <summary>
        /// The extension of the file a URL names (after its last dot), without query or fragment; empty when the file
        /// name holds characters other than letters, digits, '_', '.', '-', '(', ')', '%'.
        /// </summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return string.Empty;
            int fragment = url.LastIndexOf('#');
            if (fragment > 0) url = url.Substring(0, fragment);
            int query = url.LastIndexOf('?');
            if (query > 0) url = url.Substring(0, query);
            int slash = url.LastIndexOf('/');
            string filename = slash >= 0 ? url.Substring(slash + 1) : url;
            if (filename.Length > 0 && Regex.IsMatch(filename, @"^[a-zA-Z_0-9\.\-\(\)\%]+$"))
            {
                int dot = filename.LastIndexOf('.');
                if (dot >= 0)
                    return filename.Substring(dot + 1);
            }
            return string.Empty;
        }

        public string GetMimeTypeFromExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return null;
            return types.TryGetValue(extension.ToLowerInvariant(), out var type) ? type : null;
        }
    }
}
