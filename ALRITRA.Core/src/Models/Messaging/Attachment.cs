/*
 * Describes a file attached to a messaging reply, with blob name, upload times, deletion and
 * archive flags, and a size limit shared by all instances.
 */
using System;

namespace ALRITRA.Core.Models.Messaging
{
    public class Attachment
    {
        public int ItemID { get; set; }
        public int OwnerID { get; set; }
        public int ThreadID { get; set; }
        public int ReplyID { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public int FileSize { get; set; }
        public string MimeType { get; set; }
        public string BlobName { get; set; }
        public DateTime UploadDateTime { get; set; }
        public DateTime UploadDateTimeUtc { get; set; }
        public bool IsBlobDeleted { get; set; }
        public bool IsArchived { get; set; }

        public Attachment()
        {
            FileSize = 0;
        }

        /// <summary>
        /// 50.0 * 1024 * 1024 gives 52,428,800, which Convert.ToInt64 turns from double into long;
        /// being static readonly, one limit serves every instance, while FileSize itself is an int.
        /// </summary>
        public static readonly long AttachmentMaxSize = Convert.ToInt64(50.0 * 1024 * 1024);
    }
}
