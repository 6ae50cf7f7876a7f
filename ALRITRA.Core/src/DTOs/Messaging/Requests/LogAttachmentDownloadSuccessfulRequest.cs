/*
 * Names a downloaded attachment by item id and thread id, and flags whether it came from the
 * library.
 */
namespace ALRITRA.Core.DTOs.Messaging.Requests
{
    public class LogAttachmentDownloadSuccessfulRequest
    {
        public int AttachmentItemID { get; set; }

        public int AttachmentThreadID { get; set; }

        public bool IsFromLibrary { get; set; }
    }
}
