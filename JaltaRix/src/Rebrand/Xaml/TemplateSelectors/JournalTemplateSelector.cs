/*
 * Shows journal entries with at least one attachment using JournalEntryWithAttachmentsTemplate,
 * and all others, including those with a count of zero, using JournalEntryTemplate.
 */
using JaltaRix.Rebrand.ViewModels.Features.Journal;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.TemplateSelectors
{
    public class JournalTemplateSelector : DataTemplateSelector
    {
        public DataTemplate JournalEntryTemplate { get; set; }
        public DataTemplate JournalEntryWithAttachmentsTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // This is a direct cast with no catch, so an item of another type throws here.
            if (((JournalCollectionViewModel)item).AttachmentCount >= 1)
            {
                return JournalEntryWithAttachmentsTemplate;
            }
            return JournalEntryTemplate;
        }
    }
}
