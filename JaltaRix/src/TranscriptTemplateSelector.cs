/*
 * Places each transcript segment on the left when its speaker matches Speaker, ignoring case, and
 * on the right otherwise. A video transcript without premium uses the Standard templates on either
 * side; every other combination uses the plain ones.
 */
using ALRITRA.Core.ThirdParty.Rev;
using Xamarin.Forms;

namespace JaltaRix {
    public class TranscriptTemplateSelector : DataTemplateSelector {
        public DataTemplate LeftSegment {
            get; set;
        }

        public DataTemplate RightSegment {
            get; set;
        }

        public DataTemplate StandardLeftSegment {
            get; set;
        }

        public DataTemplate StandardRightSegment {
            get; set;
        }

        public string Speaker {
            get; set;
        }

        public bool IsVideoTranscript {
            get; set;
        }

        public bool HasPremium {
            get; set;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // A direct cast, so an item that is not a Segment throws, and a null SpeakerName
            // throws on Equals.
            var segmentItem = (Segment) item;
            
            // Left Side...
            if (segmentItem.SpeakerName.Equals(Speaker, System.StringComparison.OrdinalIgnoreCase)) {
                // For example, IsVideoTranscript true and HasPremium false gives
                // StandardLeftSegment; either flag otherwise gives LeftSegment.
                return (IsVideoTranscript && !HasPremium) ? StandardLeftSegment : LeftSegment;
            }

            // Right Side...
            return (IsVideoTranscript && !HasPremium) ? StandardRightSegment : RightSegment;
        }
    }
}
