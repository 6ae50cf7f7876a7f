/*
 * Holds a file name, blob name and size for an attachment; with no parameterless constructor, all
 * three must be given when creating one.
 */
using System;

namespace ALRITRA.Core.Models.Messaging
{
    public class MobileAttachment
    {
        public String FileName { get; set; }

        public String BlobName { get; set; }

        public Int32 FileSize { get; set; }

        public MobileAttachment( String fileName, String blobName, Int32 fileSize)
        {
            this.FileName = fileName;
            this.BlobName = blobName;
            this.FileSize = fileSize;
        }
    }
}
