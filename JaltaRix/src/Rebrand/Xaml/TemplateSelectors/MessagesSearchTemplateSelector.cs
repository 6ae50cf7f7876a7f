/*
 * Chooses a search result row template from two flags on each result: whether it is a single
 * message or anything else, which is treated as a conversation, and whether it is new. The four
 * templates are created once in the constructor and reused.
 */
using Xamarin.Forms;
using System;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Rebrand.Xaml.Templates;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class MessagesSearchTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate MessageSearchResultTemplate;
        readonly DataTemplate UnreadMessageSearchResultTemplate;
        readonly DataTemplate ConversationSearchResultTemplate;
        readonly DataTemplate UnreadConversationSearchResultTemplate;

        public MessagesSearchTemplateSelector()
        {
            MessageSearchResultTemplate = new DataTemplate(typeof(Templates.MessageSearchResultTemplate));
            UnreadMessageSearchResultTemplate = new DataTemplate(typeof(Templates.UnreadMessageSearchResultTemplate));
            ConversationSearchResultTemplate = new DataTemplate(typeof(Templates.ConversationSearchResultTemplate));
            UnreadConversationSearchResultTemplate = new DataTemplate(typeof(Templates.UnreadConversationSearchResultTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // This is a direct cast with no try block. An item of another type throws
            // InvalidCastException, and a null item throws when Type is read.
            var message = (MessagingSearchCollectionViewModel)item;

            if (message.Type == SearchResultTypeEnum.MESSAGE)
            {
                return message.IsNew ? UnreadMessageSearchResultTemplate : MessageSearchResultTemplate;
            }
            else
            {
                // Every SearchResultTypeEnum value other than MESSAGE lands here.
                return message.IsNew ? UnreadConversationSearchResultTemplate : ConversationSearchResultTemplate;
            }
        }
    }
}
