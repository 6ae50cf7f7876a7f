/*
 * Tells image files from video files; values are implicit, so Image is zero.
 */
namespace JaltaRix.Models.Vault
{
    public enum TPMediaFileType
    {
        Image,
        Video
    }
}
