/*
 * Marks unread conversations in the message history list by returning UnreadMessageTemplate when
 * IsNew is set and MessageTemplate otherwise. Both templates are built once per selector.
 */
using Xamarin.Forms;
using ALRITRA.Core.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Rebrand.Xaml.Templates;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class MessagesTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate MessageTemplate;
        readonly DataTemplate UnreadMessageTemplate;

        public MessagesTemplateSelector()
        {
            MessageTemplate = new DataTemplate(typeof(Templates.MessageTemplate));
            UnreadMessageTemplate = new DataTemplate(typeof(Templates.UnreadMessageTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A null item casts to null and returns null below, but an item of another type throws
            // InvalidCastException before that check.
            var chat = (MessagingHistoryCollectionViewModel)item;

            if (chat == null)
            {
                return null;
            }

            if (chat.IsNew)
            {
                return UnreadMessageTemplate;
            }

            return MessageTemplate;
        }
    }
}
