/*
 * Builds a confirmation screen after a PDF record is emailed, filling labels with the current
 * local time, the record type and the recipient address.
 */
using System;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Records
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordSummaryPage : BaseSubPage
    {
        public RecordSummaryPage(string email, string recordType)
            : base(true, false)
        {
            InitializeComponent();

            // Runs after InitializeComponent, because the named header and footer only exist once
            // the XAML has loaded.
            AttachNavigation(PageHeader, PageFooter);

            // The timestamp is taken when the page is constructed.
            DateSentLabel.Text = DateTimeHelper.UtcDateTimeToLocalDateAtTimePattern(DateTime.UtcNow);
            RecordTypeSentLabel.Text = $"Your {recordType} PDF Record was emailed to: ";
            EmailLabel.Text = email;
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }
    }
}
