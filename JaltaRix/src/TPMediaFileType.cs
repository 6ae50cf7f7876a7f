/*
 * Lists two media file types, with Image as the default zero value.
 */
namespace JaltaRix
{
	public enum TPMediaFileType
	{
		Image,
		Video
	}
}
