// Stands in for the Xamarin.MediaGallery package (namespace NativeMedia), which no registry here serves.
// Written from AttachmentService, AttachmentsPage, CreateNewPopover and JournalAttachmentsPopover, which
// capture a photo and read its FileName, NameWithoutExtension, Extension (no dot), ContentType and
// OpenReadAsync(). This machine has no camera: the capture asks for the path of an image file on this
// machine through Xamarin.Forms' own prompt (which the host answers); a cancelled prompt or a path that is
// no file gives null, as a cancelled capture does.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NativeMedia
{
    public static class MediaGallery
    {
        public static async Task<IMediaFile> CapturePhotoAsync()
        {
            Page page = Application.Current?.MainPage;
            if (page == null)
                return null;
            string path = (await page.DisplayPromptAsync("Take a photo", "Path of the image file on this machine", "OK", "Cancel"))?.Trim();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            return new MediaFile(path);
        }
    }

    public interface IMediaFile : IDisposable
    {
        string FileName { get; }

        string NameWithoutExtension { get; }

        string Extension { get; }

        string ContentType { get; }

        Task<Stream> OpenReadAsync();
    }

    internal sealed class MediaFile : IMediaFile
    {
        private readonly string _path;

        public MediaFile(string path)
        {
            _path = path;
            FileName = Path.GetFileName(path);
            NameWithoutExtension = Path.GetFileNameWithoutExtension(path);
            Extension = Path.GetExtension(path).TrimStart('.');
            ContentType = ContentTypeOf(Extension);
        }

        public string FileName { get; }

        public string NameWithoutExtension { get; }

        public string Extension { get; }

        public string ContentType { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(_path));

        public void Dispose()
        {
        }

        private static string ContentTypeOf(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case "jpg":
                case "jpeg":
                    return "image/jpeg";
                case "png":
                    return "image/png";
                case "gif":
                    return "image/gif";
                case "heic":
                    return "image/heic";
                case "bmp":
                    return "image/bmp";
                case "webp":
                    return "image/webp";
                default:
                    return "application/octet-stream";
            }
        }
    }
}
