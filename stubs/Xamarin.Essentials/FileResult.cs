// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>A file on the phone, by its full path.</summary>
    public class FileBase
    {
        /// <summary>
        /// A fixed table stands in for the platform MIME lookup. Extensions missing from it give
        /// application/octet-stream.
        /// </summary>
        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            [".jpg"] = "image/jpeg",
            [".jpeg"] = "image/jpeg",
            [".png"] = "image/png",
            [".gif"] = "image/gif",
            [".heic"] = "image/heic",
            [".bmp"] = "image/bmp",
            [".webp"] = "image/webp",
            [".mp4"] = "video/mp4",
            [".mov"] = "video/quicktime",
            [".3gp"] = "video/3gpp",
            [".pdf"] = "application/pdf",
            [".txt"] = "text/plain",
            [".doc"] = "application/msword",
            [".docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            [".xls"] = "application/vnd.ms-excel",
            [".xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
        };

        public FileBase(string fullPath)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        /// <summary>The file's MIME type, from its extension.</summary>
        public string ContentType =>
            ContentTypes.TryGetValue(Path.GetExtension(FullPath), out var type) ? type : "application/octet-stream";

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath)
        {
        }
    }
}
