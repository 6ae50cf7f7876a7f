// Stands in for Xamarin.Essentials, which works on no machine here (see the project file).
// The user's choice in a picker (or the photo the camera takes) is the file the phone host names through
// DeviceHost.NextPickedFile or ESSENTIALS_PICK_FILE; with none the user has cancelled and the answer is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class MediaPickerOptions
    {
    }

    public static class MediaPicker
    {
        public static bool IsCaptureSupported => true;

        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Pick("camera");

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Pick("photo picker");

        public static Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => Pick("video picker");

        internal static Task<FileResult> Pick(string picker)
        {
            var path = DeviceHost.TakePickedFile();
            if (path == null)
            {
                DeviceHost.Record($"{picker}: cancelled");
                return Task.FromResult<FileResult>(null);
            }

            if (!File.Exists(path))
            {
                throw new FileNotFoundException($"The {picker} was given '{path}', which is not on this machine.", path);
            }

            DeviceHost.Record($"{picker}: {path}");
            return Task.FromResult(new FileResult(Path.GetFullPath(path)));
        }
    }

    /// <summary>The kinds of file a picker offers, per platform (Android: MIME types). The host names the picked
    /// file itself, so they are not checked here.</summary>
    public class FilePickerFileType
    {
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            if (fileTypes == null)
            {
                throw new ArgumentNullException(nameof(fileTypes));
            }
        }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public static class FilePicker
    {
        public static Task<FileResult> PickAsync(PickOptions options = null) =>
            MediaPicker.Pick(options?.PickerTitle != null ? $"file picker \"{options.PickerTitle}\"" : "file picker");
    }
}
