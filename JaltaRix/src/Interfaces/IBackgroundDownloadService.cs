/*
 * Declares background downloads of plain files or attachments, each in sync and async form
 * returning a bool. Attachment downloads take optional item, thread and library arguments that
 * default to null. Separate calls mark the download task complete and log an attachment request.
 */
using System.Threading.Tasks;
namespace JaltaRix.Interfaces;

public interface IBackgroundDownloadService
{
    bool StartDownloadFileFromUrl(string url, string fileName);

    Task<bool> StartDownloadFileFromUrlAsync(string url, string fileName);

    bool StartDownloadAttachment(string url, string fileName, int? attachmentItemID = null, int? attachmentThreadID = null, bool? isFromLibrary = null);

    Task<bool> StartDownloadAttachmentAsync(string url, string fileName, int? attachmentItemID = null, int? attachmentThreadID = null, bool? isFromLibrary = null);

    void SetDownloadTaskComplete();

    Task LogSuccessfulAttachmentRequestAsync(bool complete);
}
