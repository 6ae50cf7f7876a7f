/*
 * Shows a popup menu of actions for one vault item. The constructor picks which option rows are
 * visible from three things: whether the item is trashed, whether it is a folder or a file, and
 * whether the menu was opened from the item's detail page. A tapped option either opens another
 * popup, asks for confirmation or text through dialogs, or calls the vault API service. On success
 * the shared _vaultItem object is changed in place and broadcast through MessagingCenter so that
 * subscribers can refresh their own view of it. After a rename or description edit only this popup
 * closes; after trash, delete or restore the whole popup stack is cleared.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemOptionsPopover : Controls.Pages.BasePopupPage
    {
        /// <summary>
        /// Resolved once from the app-wide service provider in the constructor, and used by every
        /// API helper below.
        /// </summary>
        private readonly VaultApiService _vaultApiService;
        /// <summary>
        /// The constructor replaces this placeholder with the caller's instance, so the changes
        /// made here (IsStarred, Name, Description, the trash and delete flags) are visible to
        /// anyone holding the same reference. It is also the object sent with every message.
        /// </summary>
        private VaultItem _vaultItem = new VaultItem();

        /// <summary>
        /// When fromItemDetailPage is true, the Details option is hidden in all three layouts; the
        /// other rows depend only on the item's state.
        /// </summary>
        public ItemOptionsPopover(VaultItem vaultItem, bool fromItemDetailPage = false)
        {
            try
            {
                // If this or any later step throws, the catch reports the exception and
                // construction still finishes, so the popup can appear with only some of its
                // options set up.
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

                // Creates the named XAML controls, so it has to run before the label, image or any
                // option row is touched.
                InitializeComponent();

                // Stores the reference, not a copy, so later edits change the caller's item too.
                _vaultItem = vaultItem;

                FileTitleLabel.Text = _vaultItem.Name;

                // The trashed check comes first, so a trashed folder gets the trash layout and
                // keeps the default title image instead of the folder icon.
                if (vaultItem.IsTrashed)
                    SetupTrashOptions(fromItemDetailPage);
                else if (vaultItem.IsFolder)
                {
                    FileTitleImage.Source = "v_folder.png";
                    SetupFolderOptions(fromItemDetailPage);
                }
                else
                {
                    // The icon is chosen from the item's name alone.
                    FileTitleImage.Source = VaultItemIconConverter.GetIconForFileName(_vaultItem.Name);
                    SetupFileOptions(fromItemDetailPage);
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Files get every action except Restore and Delete. The star row's text and image are then
        /// set from the current IsStarred value.
        /// </summary>
        private void SetupFileOptions(bool fromItemDetailPage = false)
        {
            ShareOption.IsVisible = true;
            StarOption.IsVisible = true;
            RenameOption.IsVisible = true;
            DescriptionOption.IsVisible = true;
            DownloadOption.IsVisible = true;
            MoveOption.IsVisible = true;

            if (fromItemDetailPage)
                DetailsOption.IsVisible = false;
            else
                DetailsOption.IsVisible = true;

            TrashOption.IsVisible = true;
            RestoreOption.IsVisible = false;
            DeleteOption.IsVisible = false;
            UpdateStarToggleLabel();
        }

        /// <summary>
        /// Same layout as for files, except that Share and Download are hidden for folders.
        /// </summary>
        private void SetupFolderOptions(bool fromItemDetailPage = false)
        {
            ShareOption.IsVisible = false; 
            StarOption.IsVisible = true;
            RenameOption.IsVisible = true;
            DescriptionOption.IsVisible = true;
            DownloadOption.IsVisible = false;
            MoveOption.IsVisible = true;

            if (fromItemDetailPage)
                DetailsOption.IsVisible = false;
            else
                DetailsOption.IsVisible = true;

            TrashOption.IsVisible = true;
            RestoreOption.IsVisible = false;
            DeleteOption.IsVisible = false;
            UpdateStarToggleLabel();
        }

        /// <summary>
        /// Only Restore, Delete and, unless opened from the detail page, Details are shown. The
        /// star label is not refreshed because its row is hidden.
        /// </summary>
        private void SetupTrashOptions(bool fromItemDetailPage = false)
        {
            ShareOption.IsVisible = false;
            StarOption.IsVisible = false;
            RenameOption.IsVisible = false;
            DescriptionOption.IsVisible = false;
            DownloadOption.IsVisible = false;
            MoveOption.IsVisible = false;

            if (fromItemDetailPage)
                DetailsOption.IsVisible = false;
            else
                DetailsOption.IsVisible = true;

            TrashOption.IsVisible = false;
            RestoreOption.IsVisible = true;
            DeleteOption.IsVisible = true;
        }

        /// <summary>
        /// Reads IsStarred at call time, so call it after the flag changes. For example, IsStarred
        /// true gives "Remove From Favorites" with the filled heart, and false gives "Add To
        /// Favorites" with the outline.
        /// </summary>
        private void UpdateStarToggleLabel()
        {
            ToggleStarLabel.Text = _vaultItem.IsStarred ? "Remove From Favorites" : "Add To Favorites";
            ToggleStarImage.Source = _vaultItem.IsStarred ? "v_heart.png" : "v_heart_outline.png";
        }

        /// <summary>
        /// Pops only the topmost popup, which is this menu, and leaves any pages beneath it open.
        /// </summary>
        private async void CloseGestureRecognizer_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The label is refreshed whatever the outcome. Because the flag flips only after a
        /// successful API call, an offline or failed toggle leaves the label as it was.
        /// </summary>
        private async void ToggleStarButton_ClickedAsync(object sender, EventArgs e)
        {
            await ToggleVaultItemStarAsync();
            UpdateStarToggleLabel();
        }

        private async void RenameButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                //Extract the name without extension for editing
                var fileName = Path.GetFileNameWithoutExtension(_vaultItem.Name);
                //Extract just the file extension for concatenating after editing so file type remains the same
                var fileExt = Path.GetExtension(_vaultItem.Name);

                // The prompt is filled with the base name only. MaxLength 250 therefore limits the
                // base name, and the saved name can be longer by the length of the extension.
                var promptConfigRename = new PromptConfig
                {
                    InputType = InputType.Name,
                    CancelText = "Cancel",
                    OkText = "Save",
                    IsCancellable = true,
                    Title = "New Name",
                    Placeholder = "Enter a Name",
                    Text = fileName,
                    MaxLength = 250
                };

                var renamePrompt = await UserDialogs.Instance.PromptAsync(promptConfigRename);

                // Cancel returns without changes and the menu stays open.
                if (!renamePrompt.Ok)
                    return;

                // Empty input is treated like cancel: nothing is sent and the menu stays open.
                if (!string.IsNullOrEmpty(renamePrompt.Text))
                {
                    // Example: "report.pdf" shows "report" in the prompt, and entering "summary"
                    // sends "summary.pdf". A name without a dot, such as "notes", has an empty
                    // extension, so the text is sent as typed. Folders go through the same code,
                    // so a folder named "v1.2" keeps ".2".
                    if (!string.IsNullOrEmpty(fileExt))
                        await RenameVaultItemAsync(renamePrompt.Text + fileExt);
                    else
                        await RenameVaultItemAsync(renamePrompt.Text ?? "");
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void DescriptionButton_ClickedAsync(object sender, EventArgs e)
        {
            // Unlike rename, the full current description is filled in and the limit is 500
            // characters.
            var promptConfigRename = new PromptConfig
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

            var descriptionPrompt = await UserDialogs.Instance.PromptAsync(promptConfigRename);

            if (!descriptionPrompt.Ok)
                return;

            // Any confirmed text is sent without an emptiness check, so clearing the field and
            // saving sends an empty description.
            await EditDescriptionVaultItemAsync(descriptionPrompt.Text);
        }

        private async void DownloadButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // An offline or failed lookup yields an empty string, and then no action sheet is
                // shown.
                var url = await GetDownloadUrlAsync();
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }

                // Only the label differs on iOS; both platforms run the same AttemptDownloadAsync.
                var saveText = Device.RuntimePlatform == "iOS" ? "Download to Files" : "Download";

                // The URL and item name are captured in the callback. The download starts only if
                // the user picks that entry, and Cancel does nothing.
                var actionSheetConfig = new ActionSheetConfig().SetCancel("Cancel")
                    .Add(saveText, async () => await AttemptDownloadAsync(url, _vaultItem.Name));


                // The action sheet is not awaited: the handler returns at once and the download
                // later runs from the sheet callback, outside this try block. For that reason
                // AttemptDownloadAsync has its own catch.
                UserDialogs.Instance.ActionSheet(actionSheetConfig);
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void MoveButton_ClickedAsync(object sender, EventArgs e)
        {
            // Opens the move popup on top of this menu; MovePopover carries out the move itself.
            await ShowPopupPageAsync(new MovePopover(_vaultItem), true);
        }

        private async void TrashButton_ClickedAsync(object sender, EventArgs e)
        {
            // The folder and file branches differ only in the confirmation wording and in which
            // trash endpoint is called.
            if (_vaultItem.IsFolder)
            {
                var alert = await UserDialogs.Instance.ConfirmAsync($"Folder \"{_vaultItem.Name}\" and its contents will be moved to the trash.",
                                                               "Remove folder",
                                                               "Remove");
                if (!alert)
                    return;

                await TrashFolderAsync();
            }
            else
            {
                var alert = await UserDialogs.Instance.ConfirmAsync($"\"{_vaultItem.Name}\" will be moved to the trash.",
                                                               "Remove file",
                                                               "Remove");
                if (!alert)
                    return;

                await TrashFileAsync();
            }


        }

        private async void DeleteButton_ClickedAsync(object sender, EventArgs e)
        {

            // One permanent-delete confirmation covers both kinds of item; declining returns with
            // nothing changed.
            var confirm = await UserDialogs.Instance.ConfirmAsync($"Are you sure you want to permanently delete {_vaultItem.Name}?",
                                              "Delete forever", "Delete");
            if (!confirm)
                return;

            if (_vaultItem.IsFolder)
                await DeleteFolderAsync();
            else
                await DeleteFileAsync();
        }

        private async void RestoreButton_ClickedAsync(object sender, EventArgs e)
        {
            // There is no confirmation before a restore, although the restore helpers may still
            // ask when the original parent folder is gone.
            if (_vaultItem.IsFolder)
                await RestoreFolderAsync();
            else
                await RestoreFileAsync();
        }

        private void ShareButton_Clicked(object sender, EventArgs e)
        {
            // Both entries open ItemSharePopover for this item. The email entry passes an extra
            // true argument to it.
            var actionSheetConfig = new ActionSheetConfig().SetCancel("Cancel")
                .Add("Copy Link", async () => await ShareViaCopyLinkAsync())
                .Add("Send Email", async () => await ShareViaEmailAsync());

            UserDialogs.Instance.ActionSheet(actionSheetConfig);
        }

        private async void DetailsButton_ClickedAsync(object sender, EventArgs e)
        {
            // The details page opens as a popup stacked over this menu.
            await ShowPopupPageAsync(new ItemDetailsPage(_vaultItem), true);
        }

        /// <summary>
        /// Asks the server to set the star to the opposite of the local value, and flips the local
        /// flag only after success. Example: with IsStarred false, true is requested, and on
        /// success the flag becomes true and the update message is sent. On failure the loading
        /// dialog is hidden and nothing else changes.
        /// </summary>
        private async Task ToggleVaultItemStarAsync()
        {
            // Declared outside the try block so that the catch can hide the loading dialog if the
            // API call throws.
            IProgressDialog dlgLoading = null;
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _vaultApiService.StarVaultItemAsync(_vaultItem.ItemID, !_vaultItem.IsStarred);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.IsStarred = !_vaultItem.IsStarred;

                    // Broadcast on Application.Current under "UpdateLocalVaultItem". This menu
                    // stays open, so the caller then refreshes the star row.
                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (System.Exception ex)
            {
                dlgLoading?.Hide();
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns the download URL, or an empty string on every failure path: offline (after an
        /// alert), an unsuccessful result, a null value, or an exception. The download handler
        /// treats an empty string as "do nothing".
        /// </summary>
        private async Task<string> GetDownloadUrlAsync()
        {
            IProgressDialog dlgLoading = null;
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _vaultApiService.GetVaultItemDownloadUrl(_vaultItem.ItemID);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return string.Empty;
                    }

                    dlgLoading?.Hide();

                    // The result value is turned into text with ToString, and a null value becomes
                    // an empty string.
                    return result.Value != null ? result.Value.ToString() : "";
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    return string.Empty;
                }
            }
            catch (System.Exception ex)
            {
                dlgLoading?.Hide();
                RaygunHelper.SendInBackground(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends the new name, and updates the local name only after the server reports success. It
        /// then broadcasts the change and closes just this menu. When offline it shows an alert and
        /// leaves the menu open.
        /// </summary>
        private async Task RenameVaultItemAsync(string newFileName)
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _vaultApiService.RenameVaultItemAsync(_vaultItem.ItemID, newFileName);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    // newFileName already includes any extension appended by the rename handler.
                    _vaultItem.Name = newFileName;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);

                    await PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same pattern as rename, applied to the description: the local value changes only after
        /// success, then the update message is sent and this menu closes.
        /// </summary>
        private async Task EditDescriptionVaultItemAsync(string newDescription)
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _vaultApiService.EditDescriptionVaultItemAsync(_vaultItem.ItemID, newDescription);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.Description = newDescription;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);

                    await PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On success the folder is marked trashed, every popup is closed, a toast is shown, and
        /// then the update message is sent. Because the popups are cleared first, the toast appears
        /// over the page beneath them.
        /// </summary>
        private async Task TrashFolderAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _vaultApiService.TrashFolderAsync(_vaultItem.ItemID);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.IsTrashed = true;

                    // Bottom toast shown for three seconds. The same styling is repeated in the
                    // other trash and restore helpers.
                    var config = new ToastConfig($"Folder \"{_vaultItem.Name}\" moved to trash.")
                    {
                        BackgroundColor = Color.FromHex("D1EDE3"),
                        MessageTextColor = Color.FromHex("1E1E1E"),
                        Position = ToastPosition.Bottom,
                        Duration = TimeSpan.FromSeconds(3)
                    };

                    await PopupNavigation.Instance.PopAllAsync(true);

                    UserDialogs.Instance.Toast(config);

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike the other API helpers, restore does not check connectivity and shows no loading
        /// dialog. A failed restore is reported with an alert instead of returning silently.
        /// </summary>
        private async Task RestoreFolderAsync()
        {
            try
            {
                // Items whose parent ID is null skip the parent check and are restored directly.
                if (_vaultItem.ParentItemID != null)
                {
                    // A Value of 0 is taken to mean the parent cannot receive the item, and any
                    // other value lets the restore go ahead. The Success flag of this check is not
                    // looked at.
                    var parentIsRestorable = await _vaultApiService.CheckRestoreLocationAsync((int)_vaultItem.ParentItemID);

                    if (parentIsRestorable.Value == 0)
                    {
                        var confirmRestore = await UserDialogs.Instance.ConfirmAsync("The parent folder of this folder has been trashed or deleted.",
                                                                    "Restore To Vault Home",
                                                                    "Restore",
                                                                    null);
                        // Declining stops the restore. Accepting clears the local parent ID, so
                        // the object broadcast after the restore carries no parent; the restore
                        // request itself sends only the item ID.
                        if (confirmRestore == false)
                            return;
                        else
                            _vaultItem.ParentItemID = null;
                    }
                }

                var result = await _vaultApiService.RestoreFolderAsync(_vaultItem.ItemID);

                if (!result.Success)
                {
                    // Failure shows an alert and leaves the item and the menus as they were.
                    UserDialogs.Instance.Alert("Error restoring, please try again.");
                    return;
                }

                // All three state flags are cleared so that subscribers see a fully active item.
                _vaultItem.IsTrashed = false;
                _vaultItem.IsDeleted = false;
                _vaultItem.IsSubTrashed = false;

                // Restores send "MoveLocalVaultItem", whereas the trash, delete, rename and star
                // actions send "UpdateLocalVaultItem".
                MessagingCenter.Send(Application.Current, "MoveLocalVaultItem", _vaultItem);

                var config = new ToastConfig($"Folder \"{_vaultItem.Name}\" was restored.")
                {
                    BackgroundColor = Color.FromHex("D1EDE3"),
                    MessageTextColor = Color.FromHex("1E1E1E"),
                    Position = ToastPosition.Bottom,
                    Duration = TimeSpan.FromSeconds(3)
                };
                await PopupNavigation.Instance.PopAllAsync(true);

                UserDialogs.Instance.Toast(config);
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On success the folder is marked deleted and broadcast before every popup is closed. No
        /// toast is shown, unlike with trash.
        /// </summary>
        private async Task DeleteFolderAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _vaultApiService.DeleteFolderAsync(_vaultItem.ItemID);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    // Only IsDeleted is set; IsTrashed keeps its current value in the broadcast
                    // object.
                    _vaultItem.IsDeleted = true;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);

                    await PopupNavigation.Instance.PopAllAsync(true);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Mirrors TrashFolderAsync for a single file: same connectivity check, flag change, popup
        /// clearing, toast and update message.
        /// </summary>
        private async Task TrashFileAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _vaultApiService.TrashFileAsync(_vaultItem.ItemID);

                    if(!result.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    // Set only after the server reports success, so an offline or failed request
                    // leaves the item untrashed locally.
                    _vaultItem.IsTrashed = true;

                    var config = new ToastConfig($"File \"{_vaultItem.Name}\" moved to trash.")
                    {
                        BackgroundColor = Color.FromHex("D1EDE3"),
                        MessageTextColor = Color.FromHex("1E1E1E"),
                        Position = ToastPosition.Bottom,
                        Duration = TimeSpan.FromSeconds(3)
                    };

                    await PopupNavigation.Instance.PopAllAsync(true);

                    UserDialogs.Instance.Toast(config);

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Mirrors RestoreFolderAsync for a file: an optional parent check with an offer to restore
        /// to vault home, the restore call, all three flags cleared, then the move message, popup
        /// clearing and toast.
        /// </summary>
        private async Task RestoreFileAsync()
        {
            try
            {
                if (_vaultItem.ParentItemID != null)
                {
                    // Same rule as for folders: a Value of 0 triggers the restore-to-home prompt.
                    var parentIsRestorable = await _vaultApiService.CheckRestoreLocationAsync((int)_vaultItem.ParentItemID);

                    if (parentIsRestorable.Value == 0)
                    {
                        var confirmRestore = await UserDialogs.Instance.ConfirmAsync("The parent folder of this file has been trashed or deleted.",
                                                                    "Restore To Vault Home",
                                                                    "Restore",
                                                                    null);
                        if (confirmRestore == false)
                            return;
                        else
                            _vaultItem.ParentItemID = null;
                    }
                }

                var result = await _vaultApiService.RestoreFileAsync(_vaultItem.ItemID);

                if (!result.Success)
                {
                    UserDialogs.Instance.Alert("Error restoring, please try again.");
                    return;
                }

                _vaultItem.IsTrashed = false;
                _vaultItem.IsDeleted = false;
                _vaultItem.IsSubTrashed = false;

                MessagingCenter.Send(Application.Current, "MoveLocalVaultItem", _vaultItem);

                var config = new ToastConfig($"File \"{_vaultItem.Name}\" was restored.")
                {
                    BackgroundColor = Color.FromHex("D1EDE3"),
                    MessageTextColor = Color.FromHex("1E1E1E"),
                    Position = ToastPosition.Bottom,
                    Duration = TimeSpan.FromSeconds(3)
                };
                await PopupNavigation.Instance.PopAllAsync(true);

                UserDialogs.Instance.Toast(config);
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Mirrors DeleteFolderAsync for a file: it marks IsDeleted, broadcasts the update, then
        /// clears every popup, with no toast.
        /// </summary>
        private async Task DeleteFileAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");

                    var result = await _vaultApiService.DeleteFileAsync(_vaultItem.ItemID);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();

                    _vaultItem.IsDeleted = true;

                    MessagingCenter.Send(Application.Current, "UpdateLocalVaultItem", _vaultItem);

                    await PopupNavigation.Instance.PopAllAsync(true);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens the share popover over this menu using its default mode.
        /// </summary>
        private async Task ShareViaCopyLinkAsync()
        {
            await ShowPopupPageAsync(new ItemSharePopover(_vaultItem), true);
        }

        /// <summary>
        /// Opens the same share popover with the extra true argument that the email entry uses.
        /// </summary>
        private async Task ShareViaEmailAsync()
        {
            await ShowPopupPageAsync(new ItemSharePopover(_vaultItem, true), true);
        }

        /// <summary>
        /// Runs from the action sheet callback, where nothing awaits it, so exceptions are caught
        /// and reported here. fileName is the item name captured when the sheet was built.
        /// </summary>
        private async Task AttemptDownloadAsync(string url, string fileName)
        {
            try
            {
                // The progress message uses the current _vaultItem.Name, while the save name is
                // the fileName argument.
                await DownloadHelper.AttemptFileDownloadAsync($"Downloading \"{_vaultItem.Name}\".", url, fileName);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
