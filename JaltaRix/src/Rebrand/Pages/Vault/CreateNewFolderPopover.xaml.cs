/*
 * Shows a popup that collects a folder name and description, creates the folder under the given
 * parent through the vault API, and then closes. The save button is enabled only while the name
 * entry is non-empty. On success it sets FolderCreated, shows a toast and broadcasts messages so
 * subscribers refresh their folder list and navigate to the new folder.
 */
using System;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Rebrand.Xaml.Components;
using ALRITRA.Core.DTOs.Vault.Requests;
using JaltaRix.Services.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Resx;

namespace JaltaRix.Rebrand.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateNewFolderPopover : Xaml.Controls.BaseBCPopupPage
    {
        private int? _parentItemID;
        /// <summary>
        /// Public and set from the API result, so callers can read it after the popup closes.
        /// </summary>
        public bool FolderCreated = false;
        private readonly VaultApiService _vaultApiService;
        public CreateNewFolderPopover(int? parentItemID)
        {
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
            InitializeComponent();
            _parentItemID = parentItemID;
        }
        private async void Close_clicked()
        {
            await ClosePopup();
        }

        /// <summary>
        /// button save clicked event 
        /// add folder with name and description
        /// </summary>
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Disabled first so repeat taps can't send a second create request while the call
                // is running; on the empty-name path it stays disabled until the name text
                // changes.
                btnSave.IsEnabled = false;
                NewFolderParam nfp = new NewFolderParam();
                if (ValidateEntry())
                {
                    nfp.Name = entryFolderName.Text;
                    nfp.Description = entryFolderDescription.Text;
                }
                else
                {
                    UserDialogs.Instance.Alert("Folder name must not be empty.");
                    return;
                }

                nfp.ParentItemID = _parentItemID;

                var newFolderResult = await _vaultApiService.CreateNewFolderAsync(nfp);
                var newFolder = newFolderResult.Value;
                // newFolder is read only when Success is true.
                FolderCreated = newFolderResult.Success;

                if (FolderCreated)
                {
                    await ToastBar.ShowAsync(nfp.Name + " " + AppResources.VaultFolderCreationToastSuffix);
                    // Both messages go to Application.Current subscribers; the second carries the
                    // new folder's ItemID as its argument.
                    MessagingCenter.Send(Application.Current, "UpdateFolderList", 0);
                    MessagingCenter.Send(Application.Current, "NavigateToNewFolder", newFolder.ItemID);

                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported in the background and swallowed, so the popup still
                // closes below.
                RaygunHelper.SendInBackground(ex);
            }

            // Reached after success, API failure or an exception, but not after the empty-name
            // alert, which leaves the popup open.
            await ClosePopup();
        }
        private void entryFolderName_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSave.IsEnabled = ValidateEntry();
        }

        private bool ValidateEntry()
        {
            // Only null or empty text fails; a name made of spaces passes.
            if (string.IsNullOrEmpty(entryFolderName.Text))
                return false;

            return true;
        }
    }
}
