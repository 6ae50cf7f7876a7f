/*
 * Holds one permitted attachment as an id, a file extension and its content type.
 */
namespace ALRITRA.Core.Models.Messaging
{
    public class AllowedAttachmentType
    {
        public int ItemID { get; set; }
        public string Extension { get; set; }
        public string ContentType { get; set; }
    }
}
