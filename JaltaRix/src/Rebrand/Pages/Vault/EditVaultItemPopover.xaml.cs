/*
 * Lets the user edit a vault item's name and description in a popover and save both to the server.
 * The constructor stores the item and fills the entries. Every text change reruns ValidateEntries,
 * which enables Save only when an entry differs from the stored values and the name is non-empty.
 * On save, a changed name and a changed description go out as separate API calls. Each call checks
 * connectivity first and updates the in-memory item only on success. A toast reports the combined
 * result, messages announce the updated item on success, and the popover then closes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Interfaces;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Services.Api;
using JaltaRix.Resx;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditVaultItemPopover
    {
        private readonly VaultApiService _vaultApiService;

        /// <summary>
        /// Holds the item passed to the constructor; successful saves overwrite its Name and
        /// Description, and this object is what the UpdateLocalVaultItem message carries.
        /// </summary>
        private VaultItem _vaultItem { get; set; }

        /// <summary>
        /// Name as offered for editing: folders keep the full name, files drop the extension, so
        /// "report.pdf" becomes "report". The entry is compared against this, not against
        /// _vaultItem.Name, to detect a rename.
        /// </summary>
        private string ItemName { get; set; }
        
        public EditVaultItemPopover(VaultItem vaultItem)
        {
            InitializeComponent();
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
            _vaultItem = vaultItem;
            InitPage();
        }

        private void InitPage()
        {
            ItemName = _vaultItem.IsFolder ? _vaultItem.Name : Path.GetFileNameWithoutExtension(_vaultItem.Name);
            entryItemName.Text = ItemName;
            entryItemDescription.Text = _vaultItem.Description;
            popupHeader.Text = _vaultItem.IsFolder ? AppResources.VaultEditFolderTitle : AppResources.VaultEditFileTitle;
            entryItemName.Title = _vaultItem.IsFolder ? AppResources.VaultNewFolderNameEntry : AppResources.VaultEditFileNameEntry;
            // The entries were just set to the stored values, so this starts Save disabled.
            btnSave.IsEnabled = ValidateEntries();
        }

        private bool ValidateEntries()
        {
            // Comparisons use the untrimmed entry text, so adding only surrounding spaces still
            // counts as a change.
            return (entryItemName.Text != ItemName || entryItemDescription.Text != _vaultItem.Description) &&
                   !string.IsNullOrEmpty(entryItemName.Text);
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        private void entryItemName_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSave.IsEnabled = ValidateEntries();
        }

        private async void btnSave_ClickedAsync(object sender, EventArgs e)
        {
            if (ValidateEntries())
            {
                var saveSuccessful = true;
                if (entryItemName.Text != ItemName)
                {
                    // Reattaches the original extension: typing "summary" for "report.pdf" sends
                    // "summary.pdf", while a folder is sent with the trimmed text as typed.
                    var fileExtension = _vaultItem.IsFolder ? string.Empty : Path.GetExtension(_vaultItem.Name);
                    var inputFileName = entryItemName.Text.Trim();
                    var newFileName = string.IsNullOrEmpty(fileExtension) ? inputFileName : inputFileName + fileExtension;
                    // Combining with saveSuccessful keeps the flag false once any step has failed.
                    saveSuccessful = await RenameVaultItemAsync(newFileName) && saveSuccessful;
                }
                
                if (entryItemDescription.Text != _vaultItem.Description)
                {
                    // Runs even if the rename failed, so one save can partly succeed, yet the
                    // toast reports failure.
                    saveSuccessful = await EditDescriptionVaultItemAsync(entryItemDescription.Text.Trim()) && saveSuccessful;
                }
                
                var successToast = _vaultItem.IsFolder ? AppResources.VaultEditFolderSuccessToast : AppResources.VaultEditFileSuccessToast;
                var failedToast = _vaultItem.IsFolder ? AppResources.VaultEditFolderFailedToast : AppResources.VaultEditFileFailedToast;
                // The last argument is true only when a save failed.
                await ToastBar.ShowAsync(saveSuccessful ? successToast : failedToast, 3000,
                    !saveSuccessful);

                if (saveSuccessful)
                {
                    // Sent only on full success, after the item fields have been updated.
                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                    MessagingCenter.Send(Application.Current, "UpdateListViewSorting", 0);
                }
                // Reached on both success and failure, so a failed save still closes the popover.
                await ClosePopup();
            }
        }

        private void entryItemDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            btnSave.IsEnabled = ValidateEntries();
        }

        private async Task<bool> RenameVaultItemAsync(string newFileName)
        {
            // Returns false when offline, when the API reports no success, or when an exception is
            // thrown. Exceptions are reported to RaygunHelper and not rethrown.
            var isSuccessful = false;
            try
            {
                var connectivity = DependencyService.Get<IConnectivity>();
                if (connectivity.HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");
                    try
                    {
                        var result = await _vaultApiService.RenameVaultItemAsync(_vaultItem.ItemID, newFileName);
                        isSuccessful = result.Success;
                    }
                    finally
                    {
                        // Hidden in finally so the loading dialog disappears even if the API call
                        // throws.
                        dlgLoading?.Hide();
                    }
                    // A failed rename leaves the item's Name unchanged.
                    _vaultItem.Name = isSuccessful ? newFileName : _vaultItem.Name;
                }
                else
                { 
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            return isSuccessful;
        }

        private async Task<bool> EditDescriptionVaultItemAsync(string newDescription)
        {
            // Follows the same offline, loading, and error handling as RenameVaultItemAsync, but
            // targets the description.
            var isSuccessful = false;
            try
            {
                var connectivity = DependencyService.Get<IConnectivity>();
                if (connectivity.HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");
                    try
                    {
                        var result = await _vaultApiService.EditDescriptionVaultItemAsync(_vaultItem.ItemID, newDescription);
                        isSuccessful = result.Success;
                    }
                    finally
                    {
                        dlgLoading?.Hide();
                    }
                    // Only a confirmed success overwrites the item's Description.
                    _vaultItem.Description = isSuccessful ? newDescription : _vaultItem.Description;
                }
                else
                { 
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            return isSuccessful;
        }
    }
}
