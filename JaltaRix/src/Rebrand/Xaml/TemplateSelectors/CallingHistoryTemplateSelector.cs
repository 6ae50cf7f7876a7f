/*
 * Picks the call log row template from the call's direction and type: outgoing calls use the
 * user's phone or video template, and incoming ones use the coparent's. Any CallType other than
 * phone or video, and any exception, yields null rather than a template.
 */
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.Calling;
using JaltaRix.Models.Calling;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class CallingHistoryTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PhoneCallTemplate { get; set; }
        public DataTemplate CoparentPhoneCallTemplate { get; set; }
        public DataTemplate VideoCallTemplate { get; set; }
        public DataTemplate CoparentVideoCallTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // The as cast gives null for anything that is not a CallingLogItem, so reading
                // IsOutgoing then throws and the catch below returns null.
                CallingLogItem callData = item as CallingLogItem;

                if (callData.IsOutgoing)
                {
                    switch(callData.CallType)
                    {
                        case CallType.PHONE_CALL:
                            return PhoneCallTemplate;
                        case CallType.VIDEO_CALL:
                            return VideoCallTemplate;
                        default:
                            return null;
                    }
                }
                else
                {
                    switch (callData.CallType)
                    {
                        case CallType.PHONE_CALL:
                            return CoparentPhoneCallTemplate;
                        case CallType.VIDEO_CALL:
                            return CoparentVideoCallTemplate;
                        default:
                            return null;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Reported through RaygunHelper, and null is returned just as for an unknown call
                // type.
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }
    }
}
