/*
 * Shows the actions available for one vault item and carries each one out against the server:
 * rename, edit description, download, star, trash, delete forever and restore. Each button handler
 * first prompts or confirms through UserDialogs and then calls a private helper. Most helpers
 * check connectivity, show a loading dialog and call VaultApiService, and only on success do they
 * change the shared _vaultItem. They then broadcast that item through MessagingCenter as
 * "UpdateLocalVaultItem" or "MoveLocalVaultItem" and close this popup or the whole popup stack.
 * API failures return quietly, and exceptions in the helpers go to RaygunHelper.SendInBackground
 * instead of propagating.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Helpers;
using JaltaRix.Interfaces;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;

namespace JaltaRix.Rebrand.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemOptionsPopover : BaseBCPopupPage
    {
        /// <summary>
        /// Resolved once in the constructor from Startup.ServiceProvider, then shared by every
        /// helper that talks to the server.
        /// </summary>
        readonly VaultApiService _vaultApiService;
        /// <summary>
        /// This is the item every action works on. The constructor replaces this default instance
        /// with the caller's item. The helpers change its fields only after the server reports
        /// success, and then broadcast it so listeners receive the updated values.
        /// </summary>
        VaultItem _vaultItem = new VaultItem();
        /// <summary>
        /// Resolves the API service, builds the XAML controls and then stores the item. Any
        /// exception is reported rather than thrown, so construction always completes and callers
        /// never see a failure here.
        /// </summary>
        public ItemOptionsPopover(VaultItem vaultItem, bool fromItemDetailPage = false)
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

                InitializeComponent();

                _vaultItem = vaultItem;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetupFileOptions(bool fromItemDetailPage = false)
        {
            UpdateStarToggleLabel();
        }

        private void SetupFolderOptions(bool fromItemDetailPage = false)
        {
            UpdateStarToggleLabel();
        }

        private void SetupTrashOptions(bool fromItemDetailPage = false)
        {
        }



        private void UpdateStarToggleLabel()
        {
        }

        /// <summary>
        /// Pops only the topmost popup, which is this one, so any page beneath stays open.
        /// Navigation errors are reported, not thrown.
        /// </summary>
        async void CloseGestureRecognizer_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async void RenameButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The prompt edits only the base name, and the extension is appended again on
                // save. For example, "report.final.pdf" gives "report.final" and ".pdf", and
                // typing "summary" saves "summary.pdf". A name with no dot, such as "notes", gives
                // an empty extension and is saved exactly as typed.
                string fileNoExt = Path.GetFileNameWithoutExtension(_vaultItem.Name);
                string fileExt = Path.GetExtension(_vaultItem.Name); //Grab the extension to put back on the file name

                // MaxLength counts only the typed base name. The extension is added afterwards, so
                // a stored name can be longer than 250 characters by the length of the extension.
                var configUpd = new PromptConfig()
                {
                    InputType = InputType.Name,
                    CancelText = "Cancel",
                    OkText = "Save",
                    IsCancellable = true,
                    Title = "New Name",
                    Placeholder = "Enter a Name",
                    Text = fileNoExt,
                    MaxLength = 250
                };

                PromptResult resultUpd = await UserDialogs.Instance.PromptAsync(configUpd);

                // Cancelling, or saving an empty entry, makes no server call and leaves the popup
                // open.
                if (resultUpd.Ok)
                {
                    if (!string.IsNullOrEmpty(resultUpd.Text))
                    {
                        //Put the extension back on before saving the name
                        if(!string.IsNullOrEmpty(fileExt))
                            await RenameVaultItemAsync(resultUpd.Text + fileExt);
                        else
                            await RenameVaultItemAsync(resultUpd.Text ?? "");
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike rename, this sends the entry even when it is empty, so saving a blank prompt
        /// clears the description. The prompt starts with the current description.
        /// </summary>
        async void DescriptionButton_ClickedAsync(object sender, EventArgs e)
        {
            var config = new PromptConfig()
            {
                InputType = InputType.Name,
                CancelText = "Cancel",
                OkText = "Save",
                IsCancellable = true,
                Title = "Edit Description",
                Placeholder = "Enter a description",
                Text = _vaultItem.Description,
                MaxLength = 500
            };

            PromptResult promptResult = await UserDialogs.Instance.PromptAsync(config);

            if (promptResult.Ok)
            {
                // Runs only when the user pressed Save. EditDescriptionVaultItemAsync handles
                // connectivity, the server call and closing the popup.
                await EditDescriptionVaultItemAsync(promptResult.Text);
            }
        }

        async void DownloadButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // GetDownloadUrlAsync returns an empty string on no connection, on failure or on
                // an exception, and then no sheet is built.
                string url = await GetDownloadUrlAsync();
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }

                // Only the label of the single option depends on the platform. The action it
                // triggers is the same on every platform.
                string expectedText = Device.RuntimePlatform == "iOS" ? "Download to Files" : "Download";

                // The lambda captures the URL that was fetched before the sheet opens, so picking
                // the option does not request the URL again.
                var config = new ActionSheetConfig()
                                .SetCancel("Cancel", null, null)
                                .Add(expectedText, async () => {
                                    await AttemptDownloadAsync(url, _vaultItem.Name);
                                });
                // ActionSheet is not awaited. The handler returns once the sheet is shown, and the
                // download starts only if the user picks the option.
                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Closes every open popup and does nothing else here.
        /// </summary>
        async void MoveButton_ClickedAsync(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync();
        }

        async void TrashButton_ClickedAsync(object sender, EventArgs e)
        {
            // Folders and files get different confirmation wording and call different trash
            // endpoints. Declining returns before any server call.
            if (_vaultItem.IsFolder)
            {
                bool confirmDelete = await UserDialogs.Instance.ConfirmAsync("Folder \"" + _vaultItem.Name + "\" and its contents will be moved to the trash.", "Remove folder", "Remove");
                if (!confirmDelete)
                    return;

                // The early return stops the file path below from also running for a folder.
                await TrashFolderAsync();

                return;
            }

            bool confirmFileDelete = await UserDialogs.Instance.ConfirmAsync("\"" + _vaultItem.Name + "\" will be moved to the trash.", "Remove file", "Remove");
            if (!confirmFileDelete)
                return;

            await TrashFileAsync();
        }

        async void DeleteButton_ClickedAsync(object sender, EventArgs e)
        {
            // One confirmation covers both kinds of item. The branch below then picks the folder
            // or file endpoint.
            bool confirmDelete = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to permanently delete " + _vaultItem.Name + "?", "Delete forever", "Delete");
            if (!confirmDelete)
                return;

            if (_vaultItem.IsFolder)
            {
                await DeleteFolderAsync();

                return;
            }

            await DeleteFileAsync();
        }

        /// <summary>
        /// No confirmation is asked here. The restore helpers ask one only when the item's original
        /// parent folder is reported gone.
        /// </summary>
        async void RestoreButton_ClickedAsync(object sender, EventArgs e)
        {
            if (_vaultItem.IsFolder)
            {
                await RestoreFolderAsync();
                return;
            }

            await RestoreFileAsync();
        }

        /// <summary>
        /// Both share options only close this popup. Because the sheet is not awaited, the handler
        /// returns as soon as the sheet appears.
        /// </summary>
        void ShareButton_Clicked(object sender, EventArgs e)
        {
            var config = new ActionSheetConfig()
                            .SetCancel("Cancel", null, null)
                            .Add("Copy Link", async () => {
                                await ShareViaCopyLinkAsync();
                            })
                            .Add("Send Email", async () => {
                                await ShareViaEmailAsync();
                            });
            UserDialogs.Instance.ActionSheet(config);
        }

        /// <summary>
        /// Closes this popup and does nothing else here.
        /// </summary>
        async void DetailsButton_ClickedAsync(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Sends the opposite of the current star state and flips the local flag only after the
        /// server confirms it. A failed call therefore leaves local and server state matching. For
        /// example, IsStarred false sends true, and on success IsStarred becomes true and the item
        /// is broadcast. The popup stays open.
        /// </summary>
        public async Task ToggleVaultItemStarAsync()
        {
            try
            {
                //Logic to toggle star here, also update the bool for the icon toggle
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // Each branch below hides this loading dialog before it returns. Otherwise the
                    // dialog would stay on screen over the popup.
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var starResult = await _vaultApiService.StarVaultItemAsync(_vaultItem.ItemID, !_vaultItem.IsStarred);
                    if (!starResult.Success)
                    {
                        dlgLoading?.Hide();

                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.IsStarred = !_vaultItem.IsStarred;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Returns the URL text, or an empty string in four cases: no internet (after an alert), an
        /// unsuccessful API result, a null Value, or any exception. Callers only need to test for
        /// an empty string.
        /// </summary>
        async Task<string> GetDownloadUrlAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var urlResult = await _vaultApiService.GetVaultItemDownloadUrl(_vaultItem.ItemID);
                    if (!urlResult.Success)
                    {
                        dlgLoading?.Hide();
                        return string.Empty;
                    }

                    dlgLoading?.Hide();

                    // Value is turned into a string with ToString, so any non-null value type is
                    // accepted. A null Value is treated the same as a failure.
                    return urlResult.Value != null ? urlResult.Value.ToString() : "";
                }
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                return string.Empty;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Renames the item on the server. Only after success does it copy the new name into
        /// _vaultItem, broadcast it and pop just this popup. Without internet an alert is shown and
        /// the popup stays open. A failed API result closes the loading dialog and changes nothing.
        /// </summary>
        async Task RenameVaultItemAsync(string newFileName)
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var renameResult = await _vaultApiService.RenameVaultItemAsync(_vaultItem.ItemID, newFileName);
                    if (!renameResult.Success)
                    {
                        dlgLoading?.Hide();

                        return;
                    }

                    dlgLoading?.Hide();

                    // The local name changes only after the server accepted it, so listeners never
                    // see a name the server rejected.
                    _vaultItem.Name = newFileName;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                    await PopupNavigation.Instance.PopAsync();
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Follows the same order as renaming: server call, then local update, then broadcast, then
        /// pop this popup. The value sent may be an empty string.
        /// </summary>
        async Task EditDescriptionVaultItemAsync(string newDescription)
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var descriptionResult = await _vaultApiService.EditDescriptionVaultItemAsync(_vaultItem.ItemID, newDescription);
                    if (!descriptionResult.Success)
                    {
                        dlgLoading?.Hide();

                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.Description = newDescription;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                    await PopupNavigation.Instance.PopAsync();
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Moves a folder to the trash. On success it sets IsTrashed, closes every popup, shows a
        /// three-second toast at the bottom and then broadcasts the change. On failure it only
        /// hides the loading dialog.
        /// </summary>
        async Task TrashFolderAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var trashFolderResult = await _vaultApiService.TrashFolderAsync(_vaultItem.ItemID);
                    if (!trashFolderResult.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.IsTrashed = true;

                    // The toast is prepared before the popups are closed. It is shown only once
                    // PopAllAsync has finished.
                    var toastConfig = new ToastConfig("Folder \"" + _vaultItem.Name + "\" moved to trash.");
                    toastConfig.BackgroundColor = Xamarin.Forms.Color.FromHex("D1EDE3");
                    toastConfig.MessageTextColor = Xamarin.Forms.Color.FromHex("1E1E1E");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.Duration = TimeSpan.FromSeconds(3);
                    await PopupNavigation.Instance.PopAllAsync();
                    UserDialogs.Instance.Toast(toastConfig);
                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Restores a folder without a connectivity check or loading dialog, and reports failures
        /// with an alert. There are three paths. With no ParentItemID the folder is restored
        /// directly. When the parent check returns Value 0 it falls through to the restore below
        /// without asking. Any other Value asks the user to confirm a restore to vault home.
        /// </summary>
        async Task RestoreFolderAsync()
        {
            try
            {
                //Check to see if the folder's parent is still in the vault (i.e. they didn't delete the folder)
                ApiRequestResult<int> restoreLocationResult = null;
                // Only Value from this check is read; its Success flag is not consulted. When
                // there is no parent ID the result stays null, and that selects the first branch.
                if (_vaultItem.ParentItemID.HasValue)
                    restoreLocationResult = await _vaultApiService.CheckRestoreLocationAsync(_vaultItem.ParentItemID.Value);

                if (restoreLocationResult == null)
                {
                    // The restore request sends only ItemID. The parent check above decides only
                    // whether the user is asked and whether the local ParentItemID is cleared.
                    var restoreFolderResult = await _vaultApiService.RestoreFolderAsync(_vaultItem.ItemID);
                    if (!restoreFolderResult.Success)
                    {
                        UserDialogs.Instance.Alert("Error restoring, please try again.");
                        return;
                    }

                    // All three trash and delete flags are cleared together, so the broadcast item
                    // carries no leftover trash state.
                    _vaultItem.IsTrashed = false;
                    _vaultItem.IsDeleted = false;
                    _vaultItem.IsSubTrashed = false;

                    // This is broadcast as a move rather than an update, because the item returns
                    // to a folder listing instead of staying in the trash view.
                    MessagingCenter.Send(Application.Current, "MoveLocalVaultItem", _vaultItem);

                    var toastConfig = new ToastConfig("Folder \"" + _vaultItem.Name + "\" was restored.");
                    toastConfig.BackgroundColor = Xamarin.Forms.Color.FromHex("D1EDE3");
                    toastConfig.MessageTextColor = Xamarin.Forms.Color.FromHex("1E1E1E");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.Duration = TimeSpan.FromSeconds(3);
                    await PopupNavigation.Instance.PopAllAsync();
                    UserDialogs.Instance.Toast(toastConfig);
                    // Returning here stops the second restore call further down from running for
                    // the same folder.
                    return;
                }
                else if (restoreLocationResult.Value != 0)
                {
                    //Warn the user that the item they are restoring belonged to a deleted parent folder (they can undo this, which then attempts to restore it to vault home)
                    bool confirmRestore = await UserDialogs.Instance.ConfirmAsync("The parent folder of this folder has been trashed or deleted.", "Restore To Vault Home", "Restore");
                    // Declining leaves the folder in the trash with its ParentItemID unchanged.
                    if (!confirmRestore)
                        return;

                    //We need to set the vault item's parentitemID property to null so it goes to vault home
                    _vaultItem.ParentItemID = null;
                }

                //Perform the actual restore call
                var restoreFolderResult2 = await _vaultApiService.RestoreFolderAsync(_vaultItem.ItemID);
                if (!restoreFolderResult2.Success)
                {
                    UserDialogs.Instance.Alert("Error restoring, please try again.");
                    return;
                }

                _vaultItem.IsTrashed = false;
                _vaultItem.IsDeleted = false;
                _vaultItem.IsSubTrashed = false;

                MessagingCenter.Send(Application.Current, "MoveLocalVaultItem", _vaultItem);

                var toastConfig2 = new ToastConfig("Folder \"" + _vaultItem.Name + "\" was restored.");
                toastConfig2.BackgroundColor = Xamarin.Forms.Color.FromHex("D1EDE3");
                toastConfig2.MessageTextColor = Xamarin.Forms.Color.FromHex("1E1E1E");
                toastConfig2.Position = ToastPosition.Bottom;
                toastConfig2.Duration = TimeSpan.FromSeconds(3);
                await PopupNavigation.Instance.PopAllAsync();
                UserDialogs.Instance.Toast(toastConfig2);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Permanently deletes a folder. On success it sets IsDeleted and broadcasts before closing
        /// every popup. Unlike trashing, no toast is shown.
        /// </summary>
        async Task DeleteFolderAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var deleteFolderResult = await _vaultApiService.DeleteFolderAsync(_vaultItem.ItemID);
                    if (!deleteFolderResult.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.IsDeleted = true;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                    await PopupNavigation.Instance.PopAllAsync();
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Follows the same path as trashing a folder but calls the file endpoint and uses file
        /// wording in the toast. IsTrashed is set only after success.
        /// </summary>
        async Task TrashFileAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var trashFileResult = await _vaultApiService.TrashFileAsync(_vaultItem.ItemID);
                    if (!trashFileResult.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.IsTrashed = true;

                    
                    var toastConfig = new ToastConfig("File \"" + _vaultItem.Name + "\" moved to trash.");
                    toastConfig.BackgroundColor = Xamarin.Forms.Color.FromHex("D1EDE3");
                    toastConfig.MessageTextColor = Xamarin.Forms.Color.FromHex("1E1E1E");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.Duration = TimeSpan.FromSeconds(3);
                    // Closing every popup first means the toast appears after the item options
                    // popup is gone. The broadcast is then sent last.
                    await PopupNavigation.Instance.PopAllAsync();
                    UserDialogs.Instance.Toast(toastConfig);
                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Follows the same three paths as restoring a folder: no parent ID restores directly,
        /// Value 0 restores without asking, and any other Value asks to restore to vault home. It
        /// uses the file restore endpoint and file wording.
        /// </summary>
        async Task RestoreFileAsync()
        {
            try
            {
                //Check to see if the file's parent is still in the vault (i.e. they didn't delete the folder)
                ApiRequestResult<int> restoreLocationResult = null;
                if (_vaultItem.ParentItemID.HasValue)
                    restoreLocationResult = await _vaultApiService.CheckRestoreLocationAsync(_vaultItem.ParentItemID.Value);

                // A null result means the item had no ParentItemID, so no parent check was made.
                if (restoreLocationResult == null)
                {
                    var restoreFileResult = await _vaultApiService.RestoreFileAsync(_vaultItem.ItemID);
                    if (!restoreFileResult.Success)
                    {
                        UserDialogs.Instance.Alert("Error restoring, please try again.");
                        return;
                    }

                    _vaultItem.IsTrashed = false;
                    _vaultItem.IsDeleted = false;
                    _vaultItem.IsSubTrashed = false;

                    MessagingCenter.Send(Application.Current, "MoveLocalVaultItem", _vaultItem);

                    var toastConfig = new ToastConfig("File \"" + _vaultItem.Name + "\" was restored.");
                    toastConfig.BackgroundColor = Xamarin.Forms.Color.FromHex("D1EDE3");
                    toastConfig.MessageTextColor = Xamarin.Forms.Color.FromHex("1E1E1E");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.Duration = TimeSpan.FromSeconds(3);
                    await PopupNavigation.Instance.PopAllAsync();
                    UserDialogs.Instance.Toast(toastConfig);
                    // Stops the shared restore path below from calling RestoreFileAsync a second
                    // time.
                    return;
                }
                else if (restoreLocationResult.Value != 0)
                {
                    //Warn the user that the item they are restoring belonged to a deleted parent folder (they can undo this, which then attempts to restore it to vault home)
                    bool confirmRestore = await UserDialogs.Instance.ConfirmAsync("The parent folder of this file has been trashed or deleted.", "Restore To Vault Home", "Restore");
                    // Declining leaves the file in the trash with its parent link unchanged.
                    if (!confirmRestore)
                        return;

                    //We need to set the vault item's parentitemID property to null so it goes to vault home
                    _vaultItem.ParentItemID = null;
                }

                //Perform the actual restore call
                var restoreFileResult2 = await _vaultApiService.RestoreFileAsync(_vaultItem.ItemID);
                if (!restoreFileResult2.Success)
                {
                    UserDialogs.Instance.Alert("Error restoring, please try again.");
                    return;
                }

                _vaultItem.IsTrashed = false;
                _vaultItem.IsDeleted = false;
                _vaultItem.IsSubTrashed = false;

                // The broadcast item carries ParentItemID, which is null if the user accepted the
                // vault home restore, so listeners can place the file.
                MessagingCenter.Send(Application.Current, "MoveLocalVaultItem", _vaultItem);

                var toastConfig2 = new ToastConfig("File \"" + _vaultItem.Name + "\" was restored.");
                toastConfig2.BackgroundColor = Xamarin.Forms.Color.FromHex("D1EDE3");
                toastConfig2.MessageTextColor = Xamarin.Forms.Color.FromHex("1E1E1E");
                toastConfig2.Position = ToastPosition.Bottom;
                toastConfig2.Duration = TimeSpan.FromSeconds(3);
                await PopupNavigation.Instance.PopAllAsync();
                UserDialogs.Instance.Toast(toastConfig2);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Permanently deletes a file. On success it marks IsDeleted, broadcasts and closes every
        /// popup. No toast is shown, and a failed API result leaves everything as it was.
        /// </summary>
        async Task DeleteFileAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var deleteFileResult = await _vaultApiService.DeleteFileAsync(_vaultItem.ItemID);
                    if (!deleteFileResult.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.IsDeleted = true;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                    await PopupNavigation.Instance.PopAllAsync();
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Only dismisses this popup; no link is produced here.
        /// </summary>
        async Task ShareViaCopyLinkAsync()
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Only dismisses this popup; no email is composed here.
        /// </summary>
        async Task ShareViaEmailAsync()
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Passes a progress message built from the item's name, the URL and the file name to
        /// DownloadHelper. The download handler passes _vaultItem.Name as fileName, so the message
        /// and the saved name match. Exceptions are reported, not thrown.
        /// </summary>
        async Task AttemptDownloadAsync(string url, string fileName)
        {
            try
            {
                await DownloadHelper.AttemptFileDownloadAsync("Downloading \"" + _vaultItem.Name + "\".", url, fileName);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
