/*
 * Shows one journal entry as a list cell whose menu action deletes that entry after the user
 * confirms. The constructor builds the XAML and then resolves the journal API service from
 * Startup.ServiceProvider. The click handler takes the entry from the menu item's binding context,
 * picks the confirmation wording, calls the delete API and then broadcasts "UpdateJournalListView"
 * so that subscribers can refresh the list.
 */
using Acr.UserDialogs;
using System;
using JaltaRix.Services.Api;
using ALRITRA.Core.Models.Journal;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.Journal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalEntryTemplate : ViewCell
    {
        #region Dependencies
        private readonly JournalApiService _journalApiService;
        #endregion


        #region Constructor
        public JournalEntryTemplate()
        {
            InitializeComponent();
            _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
        }
        #endregion


        #region Events
        /// <summary>
        /// Triggers a modal confirmation dialog that asks if the user wants to delete a journal entry.
        /// </summary>
        private async void MenuItem_Clicked(object sender, EventArgs e)
        {
            // Declared outside the try so the catch block can hide the loading dialog if the
            // delete throws.
            IProgressDialog loadingDialog = null;
            try
            {
                // Get the selected journal entry.
                var menuItem = sender as MenuItem;
                var bindingContext = menuItem?.BindingContext;
                var selectedEntry = bindingContext as JournalEntry;
                // A missing binding context or one that is not a JournalEntry ends the handler
                // silently.
                if (selectedEntry is null)
                    return;


                // Confirm with the user that they want to delete this entry.
                var entryHasAttachments = selectedEntry.AttachmentCount > 0;
                var confirmationMessage = "Are you sure you want to delete this entry?";
                var confirmationButtonText = "Delete";

                // An entry with an AttachmentCount of 3 gets the attachment warning and a "Delete
                // Entry" button, while a count of 0 keeps the plain prompt.
                if(entryHasAttachments)
                {
                    confirmationMessage = "Deleting this entry will also delete all of " +
                        "the entry's uploaded attachments. Are you sure you want to continue?";
                    confirmationButtonText = "Delete Entry";
                }

                var confirmation = await UserDialogs.Instance.ConfirmAsync(confirmationMessage, "Confirm Delete", confirmationButtonText);

                // Cancelling returns before any loading dialog is shown, so nothing needs hiding.
                if (!confirmation)
                    return;


                // Delete the entry.
                loadingDialog = UserDialogs.Instance.Loading(title: "Deleting Journal Entry");
                await _journalApiService.DeleteJournalEntryAsync(selectedEntry.ItemID);
                // Sent only after the delete call completes without throwing, with 0 as the
                // payload.
                MessagingCenter.Send<Application, int>(Application.Current, "UpdateJournalListView", 0);
                loadingDialog?.Hide();
            }
            catch (Exception er)
            {
                // On failure, no refresh message is sent and the exception is reported to Raygun
                // instead of being shown to the user.
                loadingDialog?.Hide();
                RaygunHelper.SendInBackground(er);
            }
        }
        #endregion
    }
}
