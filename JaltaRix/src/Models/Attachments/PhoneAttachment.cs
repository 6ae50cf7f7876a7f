/*
 * Describes one attachment picked on the device: display name, byte size with a readable form,
 * content type, and the key used to find its local copy through AttachmentFilePickerHelper.
 */
using System.IO;

using ALRITRA.Core.Helpers;
using JaltaRix.Models.Attachments;


namespace JaltaRix.Models.Attachments
{
    public class PhoneAttachment
    {
        public string Name { get; set; }
        public string ReadableSize { get; set; }
        public long Size { get; set; }
        public string ContentType { get; set; }

        public string FileGuid = "";

        public PhoneAttachment(string fileName, string fileGuid, long fileSize, string contentType, bool isMediaPickerFile = false)
        {
            // Media picker files arrive as full paths, so only the last segment is kept, e.g.
            // "/a/b/photo.jpg" becomes "photo.jpg".
            Name = isMediaPickerFile ? Path.GetFileName(fileName) : fileName;
            Size = fileSize;
            // Size must be assigned first because GetFileSizeString reads it.
            ReadableSize = GetFileSizeString();
            FileGuid = fileGuid;
            ContentType = contentType;
        }

        public Stream GetStream()
        {
            // Returns null when the folder or the file is missing; otherwise the caller must
            // dispose the stream.
            return AttachmentFilePickerHelper.GetLocalAttachmentStream(FileGuid);
        }
        public string GetFileSizeString()
        {
            return SizeHelper.GetSizeSuffix(Size);
        }
    }
}
