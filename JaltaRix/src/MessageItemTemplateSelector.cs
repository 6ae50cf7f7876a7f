/*
 * Chooses a conversation row template from a thread item's position and item type. Fourteen
 * templates are built once in the constructor, one left and one right version for each of seven
 * item types, and are shared by every row. A left item uses the left switch and every other
 * position uses the right one. Unknown items and item types get an empty DataTemplate rather than
 * null.
 */
using System;
using JaltaRix.ViewModels.Communication.Messaging;
using Xamarin.Forms;

namespace JaltaRix {
    public class MessageItemTemplateSelector : DataTemplateSelector {
        /// <summary>
        /// Each pair below holds the left and right version of one item type; each field is set
        /// once in the constructor and never replaced.
        /// </summary>
        readonly DataTemplate _leftMessageTemplate;
        readonly DataTemplate _rightMessageTemplate;

        readonly DataTemplate _leftCallTemplate;
        readonly DataTemplate _rightCallTemplate;

        readonly DataTemplate _leftThreadViewTemplate;
        readonly DataTemplate _rightThreadViewTemplate;

        readonly DataTemplate _leftAttachmentTemplate;
        readonly DataTemplate _rightAttachmentTemplate;

        readonly DataTemplate _leftAttachmentViewTemplate;
        readonly DataTemplate _rightAttachmentViewTemplate;

        readonly DataTemplate _leftVideoCallTemplate;
        readonly DataTemplate _rightVideoCallTemplate;

        readonly DataTemplate _leftVideoVoicemailTemplate;
        readonly DataTemplate _rightVideoVoicemailTemplate;

        /// <summary>
        /// Builds every template up front, so selecting a template never creates a new one except
        /// the empty fallback.
        /// </summary>
        public MessageItemTemplateSelector() {
            _leftMessageTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.LeftMessageTemplate));
            _rightMessageTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.RightMessageTemplate));

            _leftCallTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.LeftCallTemplate));
            _rightCallTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.RightCallTemplate));

            _leftThreadViewTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.LeftThreadViewTemplate));
            _rightThreadViewTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.RightThreadViewTemplate));

            _leftAttachmentTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.LeftAttachmentTemplate));
            _rightAttachmentTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.RightAttachmentTemplate));

            _leftAttachmentViewTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.LeftAttachmentViewTemplate));
            _rightAttachmentViewTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.RightAttachmentViewTemplate));

            // Extra video call stuff
            _leftVideoCallTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.LeftVideoCallTemplate));
            _rightVideoCallTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.RightVideoCallTemplate));

            _leftVideoVoicemailTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.LeftVideoVoicemailTemplate));
            _rightVideoVoicemailTemplate = new DataTemplate(typeof(Pages.Templates.ViewConversation.RightVideoVoicemailTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            try {
                // Any item that is not a ViewMessagePageListViewModel, including null, gets a
                // fresh empty template so the list still has something to render.
                if (!(item is ViewMessagePageListViewModel view)) return new DataTemplate();
                // Only Left goes to the left side. Every other value,
                // including any future enum member, falls to the right-hand switch.
                if (view.Position == ListViewPosition.Left) {
                    // Left Side...
                    switch (view.ItemType) {
                        // Every case returns directly, so the braces only scope the block and
                        // there is no fall-through.
                        case ALRITRA.Core.Models.Messaging.ThreadItemType.Message: {
                            return _leftMessageTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.ThreadView: {
                            return _leftThreadViewTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.AttachmentView: {
                            return _leftAttachmentViewTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.Attachment: {
                            return _leftAttachmentTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.PhoneCall: {
                            return _leftCallTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.VideoCall: {
                            return _leftVideoCallTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.VideoVoicemail: {
                            return _leftVideoVoicemailTemplate;
                        }
                        // An item type not listed above gets an empty template instead of null.
                        default: return new DataTemplate();
                    }
                } else {
                    // Covers the same seven item types as the left switch; case order here differs
                    // but does not change which template is chosen.
                    switch (view.ItemType) {
                        case ALRITRA.Core.Models.Messaging.ThreadItemType.Message: {
                            return _rightMessageTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.ThreadView: {
                            return _rightThreadViewTemplate;
                        }

                        // Attachment comes before AttachmentView here, the reverse of the left
                        // switch, with no effect on the result.
                        case ALRITRA.Core.Models.Messaging.ThreadItemType.Attachment: {
                            return _rightAttachmentTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.AttachmentView: {
                            return _rightAttachmentViewTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.PhoneCall: {
                            return _rightCallTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.VideoCall: {
                            return _rightVideoCallTemplate;
                        }

                        case ALRITRA.Core.Models.Messaging.ThreadItemType.VideoVoicemail: {
                            return _rightVideoVoicemailTemplate;
                        }
                        // Same fallback as on the left: an item type without a case gets an empty
                        // template.
                        default: return new DataTemplate();
                    }
                }
            } catch (Exception) {
                // Rethrows with the original stack trace, so exceptions reach the caller
                // unchanged, unlike the call selector that swallows them.
                throw;
            }
        }
    }
}
