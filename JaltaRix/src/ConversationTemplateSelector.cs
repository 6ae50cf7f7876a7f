/*
 * Picks one of four conversation-row templates from two flags on each item: unread versus read,
 * and with or without a call.
 */
using JaltaRix.ViewModels.Communication.Messaging;
using Xamarin.Forms;

namespace JaltaRix
{
    public class ConversationTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Unset templates stay null, so the matching case returns null.
        /// </summary>
        public DataTemplate ReadMessageTemplate { get; set; }
        public DataTemplate ReadCallMessageTemplate { get; set; }
        public DataTemplate UnreadMessageTemplate { get; set; }
        public DataTemplate UnreadCallMessageTemplate { get; set; }

        public ConversationTemplateSelector()
        {
            
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast throws InvalidCastException for any item that is not a
            // MessagesPageListViewModel.
            var result = (MessagesPageListViewModel)item;

            // IsNew is tested first, so an unread item with a call gets UnreadCallMessageTemplate.
            if (result.IsNew)
            {
                if (result.HasCall)
                {
                    return UnreadCallMessageTemplate;
                }

                return UnreadMessageTemplate;
            }

            if (result.HasCall)
            {
                return ReadCallMessageTemplate;
            }

            return ReadMessageTemplate;
        }
    }
}
