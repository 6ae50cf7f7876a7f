/*
 * Shows a journal entry as a list cell whose menu item deletes that entry. The click handler takes
 * the entry from the menu item's binding context and asks the user to confirm. It then calls the
 * journal API to delete the entry and broadcasts "UpdateJournalListView" so the list can refresh.
 */
using System;
using Acr.UserDialogs;
using ALRITRA.Core.Models.Journal;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.Journal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalEntryWithAttachmentsTemplate : ViewCell
    {
        private readonly JournalApiService _journalApiService;

        public JournalEntryWithAttachmentsTemplate()
        {
            InitializeComponent();

            // Intitalize Dependency Services
            _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
        }

        /// <summary>
        /// Being async void, its exceptions can't reach the caller, so the outer catch reports them
        /// to Raygun instead.
        /// </summary>
        private async void MenuItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                var menuItem = sender as MenuItem;
                if (menuItem != null)
                {
                    var entry = menuItem.BindingContext as JournalEntry;
                    if (entry != null)
                    {
                        // An entry with 2 attachments gets the attachment warning, and one with 0
                        // gets the plain prompt; declining either returns before anything is
                        // deleted.
                        if (entry.AttachmentCount > 0)
                        {
                            var confirm = await UserDialogs.Instance.ConfirmAsync("Deleting this entry will also delete all of the entry's uploaded attachments. Are you sure you want to continue?", "Confirm Delete", "Delete Entry");
                            if (!confirm) return;
                        }
                        else
                        {
                            var confirm = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this entry?", "Confirm Delete", "Delete");
                            if (!confirm) return;
                        }
                        
                        var loadingDialog = UserDialogs.Instance.Loading("Deleting Journal Entry");
                        try
                        {
                            await _journalApiService.DeleteJournalEntryAsync(entry.ItemID);

                            // Reached only if the delete call didn't throw.
                            MessagingCenter.Send(Application.Current, "UpdateJournalListView", 0);
                        }
                        finally
                        {
                            // Hides the loading dialog even when the delete throws, before the
                            // outer catch reports the error.
                            loadingDialog?.Hide();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
