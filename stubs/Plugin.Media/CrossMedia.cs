// Stands in for the Xam.Plugin.Media package, which no registry here serves.
// Written from AttachmentsPage and JournalAttachmentsPopover, which pick a photo or a video and copy it
// from GetStream(), keeping Path. This machine has no gallery: the pick asks for the path of a file on
// this machine through Xamarin.Forms' own prompt (which the host answers); a cancelled prompt or a path
// that is no file gives null, as a cancelled pick does. The photo is handed over as it is, uncompressed.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    internal sealed class MediaImplementation : IMedia
    {
        public bool IsPickVideoSupported => true;

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => PickAsync("Pick a photo");

        public Task<MediaFile> PickVideoAsync() => PickAsync("Pick a video");

        private static async Task<MediaFile> PickAsync(string title)
        {
            Page page = Application.Current?.MainPage;
            if (page == null)
                return null;
            string path = (await page.DisplayPromptAsync(title, "Path of the file on this machine", "OK", "Cancel"))?.Trim();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            return new MediaFile(path, () => File.OpenRead(path));
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsPickVideoSupported { get; }

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);

        Task<MediaFile> PickVideoAsync();
    }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        private readonly Func<Stream> _streamGetter;

        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            _streamGetter = streamGetter;
        }

        public string Path { get; }

        public Stream GetStream() => _streamGetter();

        public void Dispose()
        {
        }
    }
}
