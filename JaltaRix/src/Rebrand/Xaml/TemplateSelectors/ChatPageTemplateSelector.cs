/*
 * Maps each chat thread row to one of sixteen view templates by the row's screen side and item
 * type. All templates are built once in the constructor from the view types in Templates and
 * reused for every row of a list using this selector. Rows on the left get coparent templates for
 * messages, attachments, calls and voicemail, and rows at any other position get the user's. A
 * null or non-matching item, or any exception, gets an empty DataTemplate.
 */
using Xamarin.Forms;
using System;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Rebrand.Xaml.Templates;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class ChatPageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// These are readonly, so each template is created exactly once per selector instance. The
        /// fields share names with the view classes, which is why the constructor qualifies each
        /// type with Templates.
        /// </summary>
        readonly DataTemplate UserMessageTemplate;
        readonly DataTemplate HighlightUserMessageTemplate;
        readonly DataTemplate CoparentMessageTemplate;
        readonly DataTemplate HighlightCoparentMessageTemplate;
        readonly DataTemplate UserViewedMessageTemplate;
        readonly DataTemplate CoparentViewedMessageTemplate;
        readonly DataTemplate UserAttachmentTemplate;
        readonly DataTemplate CoparentAttachmentTemplate;
        readonly DataTemplate UserDownloadedAttachmentTemplate;
        readonly DataTemplate CoparentDownloadedAttachmentTemplate;
        readonly DataTemplate UserPhoneCallTemplate;
        readonly DataTemplate CoparentPhoneCallTemplate;
        readonly DataTemplate UserVideoCallTemplate;
        readonly DataTemplate CoparentVideoCallTemplate;
        readonly DataTemplate UserVoicemailTemplate;
        readonly DataTemplate CoparentVoicemailTemplate;

        public ChatPageTemplateSelector()
        {
            UserMessageTemplate = new DataTemplate(typeof(Templates.UserMessageTemplate));
            HighlightUserMessageTemplate = new DataTemplate(typeof(Templates.HighlightUserMessageTemplate));
            CoparentMessageTemplate = new DataTemplate(typeof(Templates.CoparentMessageTemplate));
            HighlightCoparentMessageTemplate = new DataTemplate(typeof(Templates.HighlightCoparentMessageTemplate));
            UserViewedMessageTemplate = new DataTemplate(typeof(Templates.UserViewedMessageTemplate));
            CoparentViewedMessageTemplate = new DataTemplate(typeof(Templates.CoparentViewedMessageTemplate));
            UserAttachmentTemplate = new DataTemplate(typeof(Templates.UserAttachmentTemplate));
            CoparentAttachmentTemplate = new DataTemplate(typeof(Templates.CoparentAttachmentTemplate));
            UserDownloadedAttachmentTemplate = new DataTemplate(typeof(Templates.UserDownloadedAttachmentTemplate));
            CoparentDownloadedAttachmentTemplate = new DataTemplate(typeof(Templates.CoparentDownloadedAttachmentTemplate));
            UserPhoneCallTemplate = new DataTemplate(typeof(Templates.UserPhoneCallTemplate));
            CoparentPhoneCallTemplate = new DataTemplate(typeof(Templates.CoparentPhoneCallTemplate));
            UserVideoCallTemplate = new DataTemplate(typeof(Templates.UserVideoCallTemplate));
            CoparentVideoCallTemplate = new DataTemplate(typeof(Templates.CoparentVideoCallTemplate));
            UserVoicemailTemplate = new DataTemplate(typeof(Templates.UserVoicemailTemplate));
            CoparentVoicemailTemplate = new DataTemplate(typeof(Templates.CoparentVoicemailTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // A wrong-typed or null item becomes null here and skips to the empty template at
                // the end rather than throwing.
                var msg = item as ChatPageCollectionViewModel;

                if (msg != null)
                {
                    // Only ListViewPosition.Left is tested, so every other position value takes
                    // the second branch.
                    if (msg.Position == ListViewPosition.Left)
                    {
                        switch (msg.ItemType)
                        {
                            case ThreadItemType.MESSAGE:
                                // Highlighting applies only to messages of at most 1000
                                // characters: a highlighted 1000-character message gets
                                // HighlightCoparentMessageTemplate, and a 1001-character one gets
                                // the plain template. The length is read only when Highlight is
                                // true, because && short-circuits.
                                return (msg.Highlight && msg.Message.Length <= 1000) ? HighlightCoparentMessageTemplate : CoparentMessageTemplate;
                            case ThreadItemType.VIEWED_MESSAGE:
                                // On the left side, the viewed-message and downloaded-attachment
                                // cases return User templates, while the other listed cases here
                                // return Coparent ones.
                                return UserViewedMessageTemplate;
                            case ThreadItemType.ATTACHMENT:
                                return CoparentAttachmentTemplate;
                            case ThreadItemType.DOWNLOADED_ATTACHMENT:
                                return UserDownloadedAttachmentTemplate;
                            case ThreadItemType.PHONE_CALL:
                                return CoparentPhoneCallTemplate;

                            case ThreadItemType.VIDEO_CALL:
                                return CoparentVideoCallTemplate;

                            case ThreadItemType.VOICEMAIL:
                                return CoparentVoicemailTemplate;

                            default:
                                // Any item type not listed above, on the left side, falls back to
                                // the user viewed-message template.
                                return UserViewedMessageTemplate;
                        }
                    }
                    else
                    {
                        switch (msg.ItemType)
                        {
                            case ThreadItemType.MESSAGE:
                                // Applies the same 1000-character limit as the left branch,
                                // choosing between the user's highlighted and plain message
                                // templates.
                                return (msg.Highlight && msg.Message.Length <= 1000) ? HighlightUserMessageTemplate : UserMessageTemplate;
                            case ThreadItemType.VIEWED_MESSAGE:
                                // This mirrors the left branch: the viewed-message case, the
                                // downloaded-attachment case and the default return Coparent
                                // templates here.
                                return CoparentViewedMessageTemplate;
                            case ThreadItemType.ATTACHMENT:
                                return UserAttachmentTemplate;
                            case ThreadItemType.DOWNLOADED_ATTACHMENT:
                                return CoparentDownloadedAttachmentTemplate;
                            case ThreadItemType.PHONE_CALL:
                                return UserPhoneCallTemplate;

                            case ThreadItemType.VIDEO_CALL:
                                return UserVideoCallTemplate;

                            case ThreadItemType.VOICEMAIL:
                                return UserVoicemailTemplate;

                            default:
                                return CoparentViewedMessageTemplate;
                        }
                    }
                }

                // Reached only when the item is not a ChatPageCollectionViewModel, and an empty
                // DataTemplate is returned instead of null.
                return new DataTemplate();
            }
            catch (Exception e)
            {
                // Failures, such as a null Message on a highlighted row, are reported to
                // RaygunHelper and the row gets an empty template.
                RaygunHelper.SendInBackground(e);
                return new DataTemplate();
            }
        }
    }
}
