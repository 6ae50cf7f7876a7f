/*
 * Contract for picking one file asynchronously, returning the file picker plugin's FileData.
 */
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace JaltaRix
{
    public interface ITPFilePicker
    {
        Task<FileData> PickFile();
    }
}
