/*
 * Builds the context menus for one vault item (file or folder) and carries out the chosen action
 * through the vault API service. The constructor stores the item. OpenActionSheet picks a menu
 * from the item's state, and each entry routes to a handler. Most server-backed handlers follow
 * the same steps: confirm where needed, check connectivity, call the API behind a loading dialog,
 * then change flags on the shared _vaultItem and broadcast it through MessagingCenter so list
 * views can update. Edit, move and share open popup pages built from the current item. Most
 * handlers report exceptions to RaygunHelper and swallow them.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using JaltaRix.Helpers;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using JaltaRix.Services.Api;
using JaltaRix.Interfaces;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Vault
{
    public class VaultItemActionSheet : BasePage
    {

        /// <summary>
        /// Resolved once in the constructor and never reassigned; every server call in the handlers
        /// goes through it.
        /// </summary>
        readonly VaultApiService _vaultApiService;
        /// <summary>
        /// The single item all actions operate on. Handlers change its Name, Description and state
        /// flags in place only after a successful server response, then send it in
        /// "UpdateLocalVaultItem" or "MoveLocalVaultItem" messages.
        /// </summary>
        VaultItem _vaultItem = new VaultItem();

        /// <summary>
        /// Service resolution comes before the item assignment inside the try, so if resolution
        /// throws, the exception is reported and _vaultItem keeps its default empty instance.
        /// </summary>
        public VaultItemActionSheet(VaultItem vaultItem) : base(true)
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                _vaultItem = vaultItem;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows the dialog without awaiting it; each button runs its handler as an async lambda
        /// once the user picks it.
        /// </summary>
        public void OpenActionSheet()
        {
            var actionConfig = new ActionSheetConfig();
            actionConfig.SetTitle(_vaultItem.Name);

            // Trashed is tested first, so a trashed folder gets Restore and Delete rather than the
            // folder options; only plain files get Download and Share.
            if (_vaultItem.IsTrashed)
            {
                actionConfig.SetCancel(AppResources.CommonCancelText)
                    .Add(AppResources.VaultItemActionSheetRestore, async () => await RestoreButton_ClickedAsync())
                    .SetDestructive(AppResources.VaultItemActionSheetDelete, async () => await DeleteButton_ClickedAsync());
            }
            else if (_vaultItem.IsFolder)
            {
                actionConfig.SetCancel(AppResources.CommonCancelText)
                    .Add(AppResources.VaultItemActionSheetEdit, async () => await EditDetails_ClickedAsync())
                    .Add(AppResources.VaultItemActionSheetMoveFolder, async () => await Move_ClickedAsync())
                    .SetDestructive(AppResources.VaultItemActionSheetTrash, async () => await Trash_ClickedAsync());
            }
            else
            {
                // Share is the only entry whose handler is synchronous, because it just opens a
                // second action sheet.
                actionConfig.SetCancel(AppResources.CommonCancelText)
                    .Add(AppResources.VaultItemActionSheetDownload, async () => await Download_ClickedAsync())
                    .Add(AppResources.VaultItemActionSheetShare, () => Share_Clicked())
                    .Add(AppResources.VaultItemActionSheetEdit, async () => await EditDetails_ClickedAsync())
                    .Add(AppResources.VaultItemActionSheetMoveFile, async () => await Move_ClickedAsync())
                    .SetDestructive(AppResources.VaultItemActionSheetTrash, async () => await Trash_ClickedAsync());
            }

            // Returns as soon as the sheet is displayed; the chosen action runs later from the
            // button callback.
            UserDialogs.Instance.ActionSheet(actionConfig);
        }

        async Task EditDetails_ClickedAsync()
        {
            var editVaultItemPopover = new EditVaultItemPopover(_vaultItem);

            await ShowPopupPageAsync(editVaultItemPopover);
        }

        /// <summary>
        /// Fetches the URL first, under its own loading dialog, and only then shows a second sheet
        /// whose button captures that URL. GetDownloadUrlAsync returns an empty string instead of
        /// throwing when offline or on failure, and that value is passed on unchanged.
        /// </summary>
        public async Task Download_ClickedAsync()
        {
            try
            {
                var downloadUrl = await GetDownloadUrlAsync();

                // The label depends only on the runtime platform string; the action behind it is
                // the same on every platform.
                var label = Device.RuntimePlatform == "iOS" ? "Download to Files" : "Download";

                var actionConfig = new ActionSheetConfig()
                    .SetCancel("Cancel")
                    .Add(label, async () =>
                    {
                        await AttemptDownloadAsync(downloadUrl, _vaultItem.Name);
                    });


                UserDialogs.Instance.ActionSheet(actionConfig);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task Move_ClickedAsync()
        {
            var vaultMoveItemPopover = new VaultMoveItemPopover(_vaultItem);

            await  ShowPopupPageAsync(vaultMoveItemPopover);
        }

        public async Task Trash_ClickedAsync()
        {
            // The message is the quoted item name followed by a resource suffix, for example a
            // file named report.pdf gives the text "report.pdf" in quotes, followed by
            // VaultTrashPromptText. Title and suffix switch on IsFolder. Declining returns before
            // any server call.
            if (!await UserDialogs.Instance.ConfirmAsync("\"" + _vaultItem.Name + "\"" + (_vaultItem.IsFolder ? AppResources.VaultTrashFolderPromptText : AppResources.VaultTrashPromptText), (_vaultItem.IsFolder ? AppResources.VaultTrashFolderPromptTitle : AppResources.VaultTrashFilePromptTitle), AppResources.VaultTrashPromptButton, null))
            {
                return;
            }

            if (_vaultItem.IsFolder)
            {
                await TrashFolderAsync();
            }
            else
            {
                await TrashFileAsync();
            }
        }

        public async Task DeleteButton_ClickedAsync()
        {
            // Unlike the trash prompt, the name goes at the end here, wrapped in quotes and
            // followed by a question mark, after the resource prefix.
            if (!await UserDialogs.Instance.ConfirmAsync(AppResources.VaultTrashDeletePromptText + "\"" + _vaultItem.Name + "\"?", (_vaultItem.IsFolder ? AppResources.VaultTrashDeleteFolderPromptTitle : AppResources.VaultTrashDeleteFilePromptTitle), AppResources.VaultTrashDeletePromptButton, null))
            {
                return;
            }

            if (_vaultItem.IsFolder)
            {
                await DeleteFolderAsync();
            }
            else
            {
                await DeleteFileAsync();
            }
        }

        /// <summary>
        /// No confirmation at this level; the restore methods prompt only when the server reports a
        /// problem with the parent folder.
        /// </summary>
        public async Task RestoreButton_ClickedAsync()
        {
            if (_vaultItem.IsFolder)
            {
                await RestoreFolderAsync();
            }
            else
            {
                await RestoreFileAsync();
            }
        }

        /// <summary>
        /// Both options open the same popover; its boolean argument is false for copy link and true
        /// for email.
        /// </summary>
        public void Share_Clicked()
        {
            var actionConfig = new ActionSheetConfig()
                .SetCancel(AppResources.CommonCancelText)
                .Add(AppResources.VaultItemActionSheetCopyLink, async () =>
                {
                    await ShareViaCopyLinkAsync();
                })
                .Add(AppResources.VaultItemActionSheetSendEmail, async () =>
                {
                    await ShareViaEmailAsync();
                });

            UserDialogs.Instance.ActionSheet(actionConfig);
        }

        /// <summary>
        /// Does nothing for trashed items. The server receives the requested new value (the negated
        /// current flag), and the local flag is flipped only after success, so a failed call leaves
        /// the item unchanged.
        /// </summary>
        public async Task ToggleVaultItemStarAsync()
        {
            try
            {
                if (_vaultItem.IsTrashed)
                {
                    return;
                }

                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // Hidden on both the success and failure branches before returning or
                    // broadcasting.
                    var dlgLoading = UserDialogs.Instance.Loading("");
                    var response = await _vaultApiService.StarVaultItemAsync(_vaultItem.ItemID, !_vaultItem.IsStarred);

                    if (!response.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }
                    else
                    {
                        dlgLoading?.Hide();

                        _vaultItem.IsStarred = !_vaultItem.IsStarred;

                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem", _vaultItem);
                        // A second message with a 0 payload asks listeners to re-sort, since
                        // starring can change list order.
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateListViewSorting", 0);
                    }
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
        }

        /// <summary>
        /// Produces an empty string in four cases: offline, an unsuccessful response, a null Value,
        /// or an exception. Otherwise it returns Value converted with ToString.
        /// </summary>
        async Task<string> GetDownloadUrlAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");
                    var result = await _vaultApiService.GetVaultItemDownloadUrl(_vaultItem.ItemID);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return string.Empty;
                    }
                    else
                    {
                        dlgLoading?.Hide();
                        return result.Value == null ? "" : result.Value.ToString();

                    }
                }
                else
                {
                    // The offline alert is awaited before returning, so the download sheet in
                    // Download_ClickedAsync appears only after the user dismisses it.
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// On success, updates Name locally, broadcasts the item and pops the topmost popup with
        /// animation. An unsuccessful response only hides the loading dialog; the user gets no
        /// message and the popup stays open.
        /// </summary>
        async Task RenameVaultItemAsync(string newFileName)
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
                    else
                    {
                        dlgLoading?.Hide();
                        _vaultItem.Name = newFileName;
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem", _vaultItem);
                        // Pops whatever popup is on top of the Rg.Plugins.Popup stack.
                        await PopupNavigation.Instance.PopAsync(true);
                    }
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
        }

        /// <summary>
        /// Same flow as RenameVaultItemAsync but for Description: local change and popup dismissal
        /// happen only after the server accepts the new text.
        /// </summary>
        async Task EditDescriptionVaultItemAsync(string newDescription)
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
                    else
                    {
                        dlgLoading?.Hide();
                        _vaultItem.Description = newDescription;
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem", _vaultItem);
                        await PopupNavigation.Instance.PopAsync(true);
                    }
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
        }

        /// <summary>
        /// Marks the folder trashed locally after the server confirms. Unlike TrashFileAsync, it
        /// sets no TrashedDate. The toast is awaited before the broadcast.
        /// </summary>
        async Task TrashFolderAsync()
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
                    else
                    {
                        dlgLoading?.Hide();
                        _vaultItem.IsTrashed = true;
                        await ToastBar.ShowAsync("\"" + _vaultItem.Name + "\"" + AppResources.VaultTrashToast);
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem", _vaultItem);
                    }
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
        }

        /// <summary>
        /// Has no connectivity check, unlike the other server-backed handlers. A restore-location
        /// check happens only when the folder has a parent; a null result means a root-level
        /// folder, which is restored directly. Otherwise a non-zero Value triggers a prompt, and a
        /// zero Value restores without asking. The folder's ParentItemID is left as it was in both
        /// cases.
        /// </summary>
        async Task RestoreFolderAsync()
        {
            try
            {
                ApiRequestResult<int> result = null;

                if (_vaultItem.ParentItemID.HasValue)
                {
                    // Only Value is read from this result later; its Success flag is not
                    // consulted.
                    result = await _vaultApiService.CheckRestoreLocationAsync(_vaultItem.ParentItemID.Value);
                }

                // Null here also covers the case where ParentItemID had no value.
                if (result == null)
                {
                    var restoreFolder = await _vaultApiService.RestoreFolderAsync(_vaultItem.ItemID);

                    if (!restoreFolder.Success)
                    {
                        UserDialogs.Instance.Alert("Error restoring, please try again.", null, null);
                        return;
                    }

                    // All three state flags are cleared so the item no longer appears in any
                    // trashed or deleted state locally.
                    _vaultItem.IsTrashed = false;
                    _vaultItem.IsDeleted = false;
                    _vaultItem.IsSubTrashed = false;

                    // Restoring sends "MoveLocalVaultItem" rather than "UpdateLocalVaultItem",
                    // since the item leaves the trash.
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "MoveLocalVaultItem", _vaultItem);

                    await ToastBar.ShowAsync("\"" + _vaultItem.Name + "\"" + AppResources.VaultRestoredToast);
                }
                else
                {
                    // Example: with ParentItemID 42, a server Value of 1 shows the prompt. Cancel
                    // leaves everything untouched; Restore proceeds with the same restore call as
                    // the root-level branch.
                    if (result.Value != 0)
                    {
                        if (!await UserDialogs.Instance.ConfirmAsync("The parent folder of this folder has been trashed or deleted.", "Restore To Vault Home", "Restore"))
                        {
                            return;
                        }
                    }

                    var restoreFolder = await _vaultApiService.RestoreFolderAsync(_vaultItem.ItemID);

                    if (!restoreFolder.Success)
                    {
                        UserDialogs.Instance.Alert("Error restoring, please try again.", null, null);
                        return;
                    }

                    _vaultItem.IsTrashed = false;

                    _vaultItem.IsDeleted = false;
                    _vaultItem.IsSubTrashed = false;

                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "MoveLocalVaultItem", _vaultItem);

                    await ToastBar.ShowAsync("\"" + _vaultItem.Name + "\"" + AppResources.VaultRestoredToast);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Permanently deletes a trashed folder. The toast is awaited before IsDeleted is set and
        /// the item is broadcast, so listeners see the change only after the toast finishes.
        /// </summary>
        async Task DeleteFolderAsync()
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
                    else
                    {
                        dlgLoading?.Hide();

                        // The name is followed by a quote and a space before the resource text,
                        // unlike the trash and restore toasts, which have no space.
                        await ToastBar.ShowAsync("\"" + _vaultItem.Name + "\" " + AppResources.VaultTrashDeleteToast);
                        _vaultItem.IsDeleted = true;
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem", _vaultItem);
                    }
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
        }

        /// <summary>
        /// Mirrors TrashFolderAsync but also stamps TrashedDate with the current UTC time locally,
        /// without reloading it from the server.
        /// </summary>
        async Task TrashFileAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading("");
                    var result = await _vaultApiService.TrashFileAsync(_vaultItem.ItemID);

                    if (!result.Success)
                    {
                        dlgLoading?.Hide();
                        return;
                    }
                    else
                    {
                        dlgLoading?.Hide();
                        _vaultItem.IsTrashed = true;
                        _vaultItem.TrashedDate = DateTime.UtcNow;
                        await ToastBar.ShowAsync("\"" + _vaultItem.Name + "\"" + AppResources.VaultTrashToast);
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem", _vaultItem);
                    }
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
        }

        /// <summary>
        /// Same structure as RestoreFolderAsync, with one difference: when the user accepts
        /// restoring to vault home, ParentItemID is set to null before the server call. That keeps
        /// the broadcast item consistent with its new location.
        /// </summary>
        async Task RestoreFileAsync()
        {
            try
            {
                ApiRequestResult<int> result = null;

                if (_vaultItem.ParentItemID != null)
                {
                    // The cast is safe because of the null test just above.
                    result = await _vaultApiService.CheckRestoreLocationAsync((int)_vaultItem.ParentItemID);
                }

                if (result == null)
                {

                    var restoreFile = await _vaultApiService.RestoreFileAsync(_vaultItem.ItemID);

                    if (!restoreFile.Success)
                    {
                        UserDialogs.Instance.Alert("Error restoring, please try again.", null, null);
                        return;
                    }

                    _vaultItem.IsTrashed = false;
                    _vaultItem.IsDeleted = false;
                    _vaultItem.IsSubTrashed = false;

                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "MoveLocalVaultItem", _vaultItem);

                    await ToastBar.ShowAsync("\"" + _vaultItem.Name + "\"" + AppResources.VaultRestoredToast);
                }
                else
                {
                    if (result.Value != 0)
                    {
                        if (!await UserDialogs.Instance.ConfirmAsync("The parent folder of this file has been trashed or deleted.", "Restore To Vault Home", "Restore"))
                        {
                            return;
                        }

                        // Cleared before the server call, so if the restore then fails, the local
                        // item has already lost its parent reference.
                        _vaultItem.ParentItemID = null;
                    }

                    var restoreFile = await _vaultApiService.RestoreFileAsync(_vaultItem.ItemID);

                    if (!restoreFile.Success)
                    {
                        UserDialogs.Instance.Alert("Error restoring, please try again.", null, null);
                        return;
                    }

                    _vaultItem.IsTrashed = false;

                    _vaultItem.IsDeleted = false;
                    _vaultItem.IsSubTrashed = false;

                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "MoveLocalVaultItem", _vaultItem);

                    await ToastBar.ShowAsync("\"" + _vaultItem.Name + "\"" + AppResources.VaultRestoredToast);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike DeleteFolderAsync, IsDeleted is set before the toast is awaited; the broadcast
        /// still comes after the toast.
        /// </summary>
        async Task DeleteFileAsync()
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
                    else
                    {
                        dlgLoading?.Hide();
                        _vaultItem.IsDeleted = true;
                    await ToastBar.ShowAsync("\"" + _vaultItem.Name + "\" " + AppResources.VaultTrashDeleteToast);
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateLocalVaultItem", _vaultItem);
                }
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
        }

        /// <summary>
        /// Opens the share popover in copy-link mode (false flag).
        /// </summary>
        async Task ShareViaCopyLinkAsync()
        {
            var shareVaultItemLinkPopover = new ShareVaultItemLinkPopover(_vaultItem, false);

            await  ShowPopupPageAsync(shareVaultItemLinkPopover);
        }

        /// <summary>
        /// Opens the same popover with the flag set to true for sending by email.
        /// </summary>
        async Task ShareViaEmailAsync()
        {
            var shareVaultItemLinkPopover = new ShareVaultItemLinkPopover(_vaultItem, true);

            await  ShowPopupPageAsync(shareVaultItemLinkPopover);
        }

        /// <summary>
        /// Wraps DownloadHelper with the progress text "Downloading" followed by the quoted item
        /// name. Any exception, including one caused by an empty URL, is reported and swallowed
        /// here.
        /// </summary>
        async Task AttemptDownloadAsync(string url, string fileName)
        {
            try
            {
                // The message uses _vaultItem.Name, while the saved file name comes from the
                // fileName parameter; the only call site passes the same value for both.
                await DownloadHelper.AttemptFileDownloadAsync("Downloading \"" + _vaultItem.Name + "\".", url, fileName);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
