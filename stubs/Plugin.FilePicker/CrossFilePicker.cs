// Stands in for the Xamarin.Plugin.FilePicker package, which no registry here serves.
// Written from AttachmentsPage, JournalAttachmentsPopover and ITPFilePicker, which pick a file and copy it
// from GetStream(), keeping FileName. The pick asks for the path of a file on this machine through
// Xamarin.Forms' own prompt (which the host answers); a cancelled prompt or a path that is no file gives
// null, as a cancelled pick does.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; } = new FilePickerImplementation();
    }

    internal sealed class FilePickerImplementation : IFilePicker
    {
        public async Task<FileData> PickFile()
        {
            Page page = Application.Current?.MainPage;
            if (page == null)
                return null;
            string path = (await page.DisplayPromptAsync("Pick a file", "Path of the file on this machine", "OK", "Cancel"))?.Trim();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            return new FileData(path, Path.GetFileName(path), () => File.OpenRead(path));
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile();
    }

    public class FileData
    {
        private readonly Func<Stream> _streamGetter;

        public FileData(string filePath, string fileName, Func<Stream> streamGetter)
        {
            FilePath = filePath;
            FileName = fileName;
            _streamGetter = streamGetter;
        }

        public string FilePath { get; }

        public string FileName { get; }

        public Stream GetStream() => _streamGetter();
    }
}
