/*
 * Picks the list template for a call entry from its CallType, using the three templates set from
 * outside as properties. A phone call gets PhoneCall, a video call gets VideoCall and a video
 * voicemail gets VoiceMail. Any other call type gets null, and so does any exception, which is
 * reported in the background first.
 */
using System;
using JaltaRix.ViewModels.VideoCalling;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;

namespace JaltaRix.Communication {
    public class CallsTemplateSelector :DataTemplateSelector {
        public DataTemplate PhoneCall { get; set; }
        public DataTemplate VideoCall { get; set; }
        public DataTemplate VoiceMail { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            try {
                // A null or differently typed item leaves selectedCall null, so reading CallType
                // throws and the catch returns null.
                var selectedCall = item as CallingPageCollectionViewModel;


                switch (selectedCall.CallType) {
                    case CallType.TPCall:
                       return PhoneCall;
                    case CallType.VideoCall:
                        return VideoCall;
                    case CallType.VideoVoicemail:
                        return VoiceMail;
                    default:
                        return null;
                }
                
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }
    }
}
