/*
 * Marks a transcript segment as left or right; values are implicit, so Left is the default.
 */
namespace JaltaRix.Models.Calling
{
    public enum TranscriptSegmentSide
    {
        Left,
        Right
    }
}
