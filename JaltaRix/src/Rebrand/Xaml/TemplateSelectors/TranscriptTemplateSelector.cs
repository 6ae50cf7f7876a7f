/*
 * Places transcript segments: system lines get SystemSegment, lines whose speaker matches Speaker
 * go left, and all others go right. Video transcripts viewed without HasPremium use the Standard
 * left and right variants instead.
 */
using System;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.ThirdParty.Rev;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class TranscriptTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LeftSegment { get; set; }
        public DataTemplate RightSegment { get; set; }
        public DataTemplate SystemSegment { get; set; }
        public DataTemplate StandardLeftSegment { get; set; }
        public DataTemplate StandardRightSegment { get; set; }

        public string Speaker { get; set; }
        public bool IsVideoTranscript { get; set; }
        public bool HasPremium { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {           
            var segment = (Segment)item;

            // The system check is an exact, case-sensitive match, while the speaker match below
            // ignores case, so a SpeakerName of "HOST" matches a Speaker of "host". A null Speaker
            // matches nothing and sends non-system segments right.
            if (segment.SpeakerName == "System")
            {
                return SystemSegment;
            }
            else if (segment.SpeakerName.Equals(Speaker, StringComparison.OrdinalIgnoreCase))
            {
                if(IsVideoTranscript && !HasPremium)
                {
                    return StandardLeftSegment;
                }

                return LeftSegment;
            }

            if (IsVideoTranscript && !HasPremium)
            {
                return StandardRightSegment;
            }

            return RightSegment;
        }
    }
}
