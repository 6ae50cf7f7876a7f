/*
 * Chooses between a plain and an attachments journal-row template by the item's AttachmentCount.
 */
using JaltaRix.Models.Journal;
using JaltaRix.Pages.Templates.Journal;
using Xamarin.Forms;

namespace JaltaRix
{
    public class JournalTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate _journalEntryTemplate;
        readonly DataTemplate _journalEntryWithAttachmentsTemplate;

        /// <summary>
        /// Both templates are built once, and the same instances are returned on every call.
        /// Xamarin.Forms on Android expects a selector to keep returning the same template objects.
        /// </summary>
        public JournalTemplateSelector()
        {
            // Retain instances!
            _journalEntryTemplate = new DataTemplate(typeof(JournalEntryTemplate));
            _journalEntryWithAttachmentsTemplate = new DataTemplate(typeof(JournalEntryWithAttachmentsTemplate));
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            //accept either a TPDisplayEntry (journal list page) or an ExceptionTypeTPDisplayEntry (journal sent page)
            if (((TPDisplayEntry)item).AttachmentCount >= 1) { return _journalEntryWithAttachmentsTemplate; }
            // An AttachmentCount of 0 or less falls through to the plain template.
            return _journalEntryTemplate;
        }
    }
}
