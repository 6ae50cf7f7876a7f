/*
 * Pairs a file extension with its MIME type.
 */
namespace ALRITRA.Core.Models.Other
{
    public class MimeTypeHeader
    {
        public string Extension { get; set; }
        public string MimeType { get; set; }
    }
}
