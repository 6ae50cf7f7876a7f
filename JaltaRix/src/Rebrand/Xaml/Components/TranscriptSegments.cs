using JaltaRix.Rebrand.Xaml.Templates.Features.Communication;

namespace JaltaRix.Rebrand.Xaml.Components
{
    // The transcript rows that App.xaml names as its transcript data templates. The left/right
    // rows are the segment templates of Templates.Features.Communication; the "standard" rows are
    // the plain ones shown for video transcripts without premium.

    /// <summary>
    /// The speaker's row of a phone call transcript (template CallingLeftTranscriptSegment).
    /// </summary>
    public class CallingTranscriptSegmentLeft : LeftTranscriptSegment
    {
    }

    /// <summary>
    /// The other party's row of a phone call transcript (template CallingRightTranscriptSegment).
    /// </summary>
    public class CallingTranscriptSegmentRight : RightTranscriptSegment
    {
    }

    /// <summary>
    /// The speaker's plain row of a call transcript (template CallingStandardLeftSegment).
    /// </summary>
    public class TranscriptSegmentLeft : StandardLeftSegment
    {
    }

    /// <summary>
    /// The other party's plain row of a call transcript (template CallingStandardRightSegment).
    /// </summary>
    public class TranscriptSegmentRight : StandardRightSegment
    {
    }

    /// <summary>
    /// The speaker's row of a transcript (template LeftTranscriptSegment).
    /// </summary>
    public class StandardTranscriptSegmentLeft : LeftTranscriptSegment
    {
    }

    /// <summary>
    /// The other party's row of a transcript (template RightTranscriptSegment).
    /// </summary>
    public class StandardTranscriptSegmentRight : RightTranscriptSegment
    {
    }

    /// <summary>
    /// The speaker's plain row of a video transcript without premium (template StandardLeftSegment).
    /// </summary>
    public class StandardLeft : StandardLeftSegment
    {
    }

    /// <summary>
    /// The other party's plain row of a video transcript without premium (template
    /// StandardRightSegment).
    /// </summary>
    public class StandardRight : StandardRightSegment
    {
    }
}
