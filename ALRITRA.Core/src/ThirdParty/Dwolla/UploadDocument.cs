/*
 * Document to upload: a content Stream with its file name and content type.
 */
using System.IO;

namespace ALRITRA.Core.ThirdParty.Dwolla
{
    public class UploadDocument
    {
        public Stream Stream { get; set; }

        public string Filename { get; set; }

        public string ContentType { get; set; }
    }
}
