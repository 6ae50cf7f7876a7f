/*
 * Wraps a single video URL string, with no success or error fields.
 */
namespace ALRITRA.Core.DTOs
{
    public class VideoUrlResult
    {
        public string VideoUrl { get; set; }
    }
}
