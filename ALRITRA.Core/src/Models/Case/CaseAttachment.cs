/*
 * Describes a file attached to a case thread or reply, with its owner, name, extension, size, MIME
 * type, the blob name holding the content, and flags for whether that blob is deleted or archived.
 */
using System;

namespace ALRITRA.Core.Models.Case
{
    public class CaseAttachment
    {
        public int ItemID { get; set; }
        public int OwnerID { get; set; }
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public int FileSize { get; set; }
        /// <summary>
        /// FileSize is an integer and ReadableFileSize a separate display string; nothing here
        /// keeps the two in step.
        /// </summary>
        public string ReadableFileSize { get; set; }
        public string MimeType { get; set; }
        public string BlobName { get; set; }
        public DateTime UploadDateTime { get; set; }

        public bool IsBlobDeleted { get; set; }
        public bool IsBlobArchived { get; set; }
        public string OwnerName { get; set; }

        public string ThreadSubject { get; set; }
    }
}
