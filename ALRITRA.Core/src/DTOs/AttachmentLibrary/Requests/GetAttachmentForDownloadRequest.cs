/*
 * Request for downloading one attachment; ItemID and ThreadID are plain ints, so omitted values
 * bind as 0.
 */
namespace ALRITRA.Core.DTOs.AttachmentLibrary.Requests
{
    public class GetAttachmentForDownloadRequest
    {
        public string SpecifyFileName { get; set; }

        public bool IsFromLibrary { get; set; }

        public int ItemID { get; set; }

        public int ThreadID { get; set; }
    }
}
