/*
 * Declares two async attachment actions: opening a URL and downloading a file from one.
 */
using System.Threading.Tasks;
namespace JaltaRix
{
    public interface IAttachmentDownloader
    {
        Task OpenUrl(string url);

        Task DownloadFileFromUrl(string url);
    }
}
