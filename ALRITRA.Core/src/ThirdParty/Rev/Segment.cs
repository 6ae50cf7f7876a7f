namespace ALRITRA.Core.ThirdParty.Rev
{
    /// <summary>
    /// One stretch of a transcript spoken by one speaker. TS is where it starts in the recording,
    /// in seconds.
    /// </summary>
    public class Segment
    {
        public string SpeakerName { get; set; }

        public string SegmentText { get; set; }

        public float TS { get; set; }
    }
}
