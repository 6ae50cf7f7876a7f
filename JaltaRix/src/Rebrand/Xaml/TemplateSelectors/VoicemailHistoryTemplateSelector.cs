/*
 * Picks the voicemail history cell by call direction. Both templates start unset and must be
 * assigned, or the selector returns null.
 */
using System;
using JaltaRix.Models.Calling;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class VoicemailHistoryTemplateSelector : DataTemplateSelector
    {
        public DataTemplate VoicemailTemplate { get; set; }
        public DataTemplate CoparentVoicemailTemplate { get; set; }
        public VoicemailHistoryTemplateSelector()
        {

        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                var voicemail = item as CallingLogItem;
                // Outgoing items use VoicemailTemplate and all others use
                // CoparentVoicemailTemplate. An item that is not a CallingLogItem leaves voicemail
                // null, and the exception that follows is reported and null is returned.
                return voicemail.IsOutgoing ? VoicemailTemplate : CoparentVoicemailTemplate;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

    }
}
