/*
 * Pairs one transcript segment with the side it belongs to, as a plain property bag.
 */
using ALRITRA.Core.ThirdParty.Rev;

namespace JaltaRix.Models.Calling
{
    public class TranscriptListModel
    {
        public TranscriptSegmentSide TranscriptSide { get; set; }
        public Segment TranscriptSegment { get; set; }
    }
}
