/*
 * Shows the actions for one vault file or folder in a popup. The constructor decides which option
 * rows are visible: restore and delete for a trashed item, otherwise the folder or file set. Each
 * tap handler either asks the user something through UserDialogs and then runs a RestHelper
 * request, or pushes another popup onto the Rg.Plugins.Popup stack. Most request methods follow
 * one pattern: check connectivity, show a loading dialog, call the server, prompt sign-out on 403,
 * stop on a transport failure, and otherwise change _vaultItem and broadcast it through
 * MessagingCenter. Rename and description then close only this popup, while trash, delete and
 * restore close the whole popup stack. Exceptions are sent through RaygunHelper and never rethrown
 * to the UI.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using RestSharp;
using JaltaRix.Interfaces;
using PrideTor;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Pages.Vault;

namespace JaltaRix.Views.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemOptionsPopover : PopupPage
    {
        /// <summary>
        /// The item every handler reads and every successful request changes in place (name,
        /// description, star and trash flags) before it is broadcast. The constructor replaces the
        /// default instance with the item passed in.
        /// </summary>
        TPVaultItem _vaultItem = new TPVaultItem();

        /// <summary>
        /// fromItemDetailPage only controls whether the Details row is shown. The trashed check
        /// comes before the folder check, so a trashed folder gets the trash options and not the
        /// folder options.
        /// </summary>
        public ItemOptionsPopover(TPVaultItem vaultItem, bool fromItemDetailPage = false)
        {
            try
            {
                // Must run before any named element such as FileTitleLabel is touched, because the
                // XAML-generated fields are null until it has run.
                InitializeComponent();

                _vaultItem = vaultItem;

                FileTitleLabel.Text = _vaultItem.Name;

                // A trashed item keeps whatever title image the XAML sets, since only the
                // non-trashed branches assign FileTitleImage.Source.
                if (vaultItem.IsTrashed) // trashed file or folder
                {
                    SetupTrashOptions(fromItemDetailPage);
                }
                else
                {
                    if (vaultItem.IsFolder)
                    {
                        FileTitleImage.Source = "v_folder.png";
                        SetupFolderOptions(fromItemDetailPage);
                    }
                    else // file
                    {
                        // The icon depends only on the name's extension as read by
                        // VaultItemIconConverter, so a renamed file may need its icon set again
                        // elsewhere.
                        FileTitleImage.Source = VaultItemIconConverter.GetIconForFileName(_vaultItem.Name);
                        SetupFileOptions(fromItemDetailPage);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure during setup is reported but the popup is still built, with only the
                // options set before the exception.
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region Setup Option Visibility

        /// <summary>
        /// Files get every non-trash action. Download and Share appear only here and are never
        /// shown for folders.
        /// </summary>
        void SetupFileOptions(bool fromItemDetailPage = false)
        {
            ShareOption.IsVisible = true;
            StarOption.IsVisible = true;
            RenameOption.IsVisible = true;
            DescriptionOption.IsVisible = true;
            DownloadOption.IsVisible = true;
            MoveOption.IsVisible = true;
            // Hidden when the popup was opened from the item detail page, so Details is not
            // offered from the page it would open.
            DetailsOption.IsVisible = fromItemDetailPage ? false : true;
            TrashOption.IsVisible = true;

            // Restore and Delete are only offered for trashed items, so both are explicitly hidden
            // for live files.
            RestoreOption.IsVisible = false;
            DeleteOption.IsVisible = false;

            UpdateStarToggleLabel();
        }

        /// <summary>
        /// Same as the file options except that Share and Download are hidden, since both act on a
        /// single file.
        /// </summary>
        void SetupFolderOptions(bool fromItemDetailPage = false)
        {
            ShareOption.IsVisible = false;
            StarOption.IsVisible = true;
            RenameOption.IsVisible = true;
            DescriptionOption.IsVisible = true;
            DownloadOption.IsVisible = false;
            MoveOption.IsVisible = true;
            DetailsOption.IsVisible = fromItemDetailPage ? false : true;
            TrashOption.IsVisible = true;

            RestoreOption.IsVisible = false;
            DeleteOption.IsVisible = false;

            UpdateStarToggleLabel();
        }

        /// <summary>
        /// A trashed item can only be restored, permanently deleted or inspected. Star and rename
        /// are hidden, so UpdateStarToggleLabel is not needed here.
        /// </summary>
        void SetupTrashOptions(bool fromItemDetailPage = false)
        {
            ShareOption.IsVisible = false;
            StarOption.IsVisible = false;
            RenameOption.IsVisible = false;
            DescriptionOption.IsVisible = false;
            DownloadOption.IsVisible = false;
            MoveOption.IsVisible = false;
            DetailsOption.IsVisible = fromItemDetailPage ? false : true;
            TrashOption.IsVisible = false;

            RestoreOption.IsVisible = true;
            DeleteOption.IsVisible = true;
        }

        /// <summary>
        /// Label and heart image both follow IsStarred. For example, IsStarred true shows "Remove
        /// From Favorites" with the filled heart.
        /// </summary>
        void UpdateStarToggleLabel()
        {
            ToggleStarLabel.Text = _vaultItem.IsStarred ? "Remove From Favorites" : "Add To Favorites";
            ToggleStarImage.Source = _vaultItem.IsStarred ? "v_heart.png" : "v_heart_outline.png";
        }

        #endregion

        #region Steps for All Types

        /// <summary>
        /// Pops only the topmost popup, which is this one unless another popup was pushed over it.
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



        /// <summary>
        /// The label is refreshed after the request whether or not it succeeded. It simply reflects
        /// IsStarred, which ToggleVaultItemStarAsync flips only on success.
        /// </summary>
        async void ToggleStarButton_ClickedAsync(object sender, EventArgs e)
        {
            await ToggleVaultItemStarAsync();

            // Example: an unstarred item succeeds, IsStarred becomes true and the row now reads
            // "Remove From Favorites". On failure it still reads "Add To Favorites".
            UpdateStarToggleLabel();
        }

        /// <summary>
        /// Only the base name is edited and the old extension is added back. The user cannot change
        /// the extension from this prompt.
        /// </summary>
        async void RenameButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // For "report.pdf" the prompt shows "report" and fileExt is ".pdf". For
                // "archive.tar.gz" they are "archive.tar" and ".gz", since only the last dot
                // counts.
                var itemName = Path.GetFileNameWithoutExtension(_vaultItem.Name);
                var fileExt = Path.GetExtension(_vaultItem.Name);

                var promptConfig = new PromptConfig
                {
                    InputType = InputType.Name,
                    CancelText = "Cancel",
                    OkText = "Save",
                    IsCancellable = true,
                    Title = "New Name",
                    Placeholder = "Enter a Name",
                    Text = itemName,
                    MaxLength = 250
                };

                var promptResult = await UserDialogs.Instance.PromptAsync(promptConfig);

                // Cancel leaves the item and the popup untouched.
                if (!promptResult.Ok)
                {
                    return;
                }

                // An empty name after Save is ignored silently and the popup stays open.
                if (!string.IsNullOrEmpty(promptResult.Text))
                {
                    // Typing "summary" for "report.pdf" sends "summary.pdf". A folder named "v1.2"
                    // is treated as having extension ".2", which is kept as well.
                    if (!string.IsNullOrEmpty(fileExt)) // if there's an extension
                    {
                        await RenameVaultItemAsync(promptResult.Text + fileExt);
                    }
                    else
                    {
                        await RenameVaultItemAsync(promptResult.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike rename, an empty description is accepted and sent, which clears it. There is no
        /// try/catch here, so errors are only caught inside EditDescriptionVaultItemAsync.
        /// </summary>
        async void DescriptionButton_ClickedAsync(object sender, EventArgs e)
        {
            var promptConfig = new PromptConfig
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

            var promptResult = await UserDialogs.Instance.PromptAsync(promptConfig);

            // Cancel keeps the old description. Ok with any text, empty included, goes on to the
            // request.
            if (!promptResult.Ok)
            {
                return;
            }

            // save desc
            await EditDescriptionVaultItemAsync(promptResult.Text);
        }

        async void DownloadButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // On no connection, a 403 or any failure, the URL comes back as an empty string.
                // No action sheet is shown in that case.
                var url = await GetDownloadUrlAsync();
                // Returning here leaves this popup open so the user can try again.
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }

                // Both sheet entries capture the same url fetched above, so no second request is
                // made when an option is picked.
                var actionSheetConfig = new ActionSheetConfig()
                    .SetCancel("Cancel")
                    .Add("View In Browser", async () =>
                    {
                        // The browser option hands the url to the platform IAttachmentDownloader
                        // and does not close this popup.
                        await DependencyService.Get<IAttachmentDownloader>().DownloadFileFromUrl(url);
                    });

                // Only the label differs by platform. Both labels run the same
                // AttemptDownloadAsync.
                var downloadOptionText = Device.RuntimePlatform == "iOS" ? "Download to Files" : "Download";

                actionSheetConfig.Add(downloadOptionText, async () => 
                {
                    await AttemptDownloadAsync(url, _vaultItem.Name);
                });

                // ActionSheet returns at once. The chosen lambda runs later, after this handler
                // has already finished.
                UserDialogs.Instance.ActionSheet(actionSheetConfig);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pushes the move popup above this one. MovePopover receives a converted copy, so later
        /// edits to _vaultItem are not seen by it.
        /// </summary>
        async void MoveButton_ClickedAsync(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new MovePopover(ToVaultItem(_vaultItem)));
        }

        /// <summary>
        /// Folders and files get different confirmation wording and different server calls.
        /// Declining either dialog stops without any request.
        /// </summary>
        async void TrashButton_ClickedAsync(object sender, EventArgs e)
        {
            if (_vaultItem.IsFolder)
            {
                // ConfirmAsync returns false for the cancel button, and the ! turns that into an
                // early return.
                if (!await UserDialogs.Instance.ConfirmAsync($"Folder \"{_vaultItem.Name}\" and its contents will be moved to the trash.", "Remove folder", "Remove"))
                {
                    return;
                }

                await TrashFolderAsync();
            }
            else // file
            {
                if (!await UserDialogs.Instance.ConfirmAsync($"\"{_vaultItem.Name}\" will be moved to the trash.", "Remove file", "Remove"))
                {
                    return;
                }

                await TrashFileAsync();
            }
        }

        /// <summary>
        /// One confirmation covers both kinds, and it is asked before the folder/file split. The
        /// deletion itself is done by DeleteFolderAsync or DeleteFileAsync.
        /// </summary>
        async void DeleteButton_ClickedAsync(object sender, EventArgs e)
        {
            if (!await UserDialogs.Instance.ConfirmAsync($"Are you sure you want to permanently delete {_vaultItem.Name}?", "Delete forever", "Delete"))
            {
                return;
            }

            if (_vaultItem.IsFolder)
            {
                await DeleteFolderAsync();
            }
            else // file
            {
                await DeleteFileAsync();
            }
        }

        /// <summary>
        /// There is no confirmation at this level. The restore methods ask the user only when the
        /// original parent folder turns out to be trashed or deleted.
        /// </summary>
        async void RestoreButton_ClickedAsync(object sender, EventArgs e)
        {
            if (_vaultItem.IsFolder) // folder
            {
                await RestoreFolderAsync();
            }
            else // file
            {
                await RestoreFileAsync();
            }
        }

        /// <summary>
        /// Sharing opens a second popup on top of this one. The bool passed to ItemSharePopover
        /// picks email (true) or copy-link (false).
        /// </summary>
        void ShareButton_Clicked(object sender, EventArgs e)
        {
            // Each action runs only after the user picks from the sheet. Cancel does nothing and
            // leaves this popup open.
            var actionSheetConfig = new ActionSheetConfig()
                .SetCancel("Cancel")
                .Add("Copy Link", async () =>
                {
                    await ShareViaCopyLinkAsync();
                })
                .Add("Send Email", async () =>
                {
                    await ShareViaEmailAsync();
                });

            UserDialogs.Instance.ActionSheet(actionSheetConfig);
        }

        /// <summary>
        /// ItemDetailsPage goes through PopupNavigation, so it is pushed as a popup over this one
        /// and gets the same _vaultItem instance, not a copy.
        /// </summary>
        async void DetailsButton_ClickedAsync(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new ItemDetailsPage(_vaultItem));
        }

        #endregion

        #region HTTP Requests For All Types

        /// <summary>
        /// Asks the server to set the starred state to the opposite of the current one. The local
        /// flag is flipped only after the server call completes.
        /// </summary>
        async Task ToggleVaultItemStarAsync()
        {
            try
            {
                // Offline, the user gets an alert and nothing changes. The caller still refreshes
                // the label, which then shows the same state.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // The loading dialog has to be hidden on every return path below, so each
                    // branch calls Hide before it leaves.
                    var dlgLoading = UserDialogs.Instance.Loading();

                    // Sends the desired new state, not a toggle command. IsStarred false sends
                    // true.
                    var response = await RestHelper.StarVaultItemAsync(_vaultItem.ItemID, !_vaultItem.IsStarred);

                    // A 403 is treated as an expired session: the loading dialog is hidden and the
                    // sign-out prompt is shown instead of any error message.
                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    // In RestSharp, Completed means a response arrived. This test screens out
                    // transport errors, timeouts and aborts, and 403 has already been handled
                    // above.
                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();
                    // The flag is flipped only here, after a completed response.
                    // UpdateStarToggleLabel therefore keeps the old text when the request fails.
                    _vaultItem.IsStarred = !_vaultItem.IsStarred; // toggle
                    // Listeners subscribed on the Application sender under this message name
                    // receive the changed item, so vault lists can refresh without reloading.
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.UpdateLocalVaultItem), _vaultItem);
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
        /// Returns the server-supplied download URL, or an empty string on no connection, 403,
        /// transport failure or exception. DownloadButton_ClickedAsync treats empty as "do
        /// nothing".
        /// </summary>
        async Task<string> GetDownloadUrlAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading();
                  
                    var response = await RestHelper.GetVaultItemDownloadUrl(_vaultItem.ItemID);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return string.Empty;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        return string.Empty;
                    }

                    dlgLoading?.Hide();

                    // Data is the deserialized body of the response and is returned as is. The
                    // caller checks it only for null or empty.
                    return response.Data;
                }
                else
                {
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
        /// newFileName is the full name, extension included, as built by RenameButton_ClickedAsync.
        /// _vaultItem.Name changes only after a completed response.
        /// </summary>
        async Task RenameVaultItemAsync(string newFileName)
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading();

                    var response = await RestHelper.RenameVaultItemAsync(_vaultItem.ItemID, newFileName);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();
                    // Updating the local name before broadcasting means listeners receive the new
                    // name, and a later rename prompt starts from it.
                    _vaultItem.Name = newFileName;
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.UpdateLocalVaultItem), _vaultItem);

                    // Only this popup is closed, and only on success. After a failure it stays
                    // open with the old name.
                    await PopupNavigation.Instance.PopAsync();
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
        /// Same request pattern as rename. On success the new text, possibly empty, is stored
        /// locally and broadcast.
        /// </summary>
        async Task EditDescriptionVaultItemAsync(string newDescription)
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading();

                    var response = await RestHelper.EditDescriptionVaultItemAsync(_vaultItem.ItemID, newDescription);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();
                    // Stored only after a completed response, so the next prompt shows the saved
                    // text as its starting value.
                    _vaultItem.Description = newDescription;
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(VaultNavigationPage.UpdateLocalVaultItem), _vaultItem);

                    await PopupNavigation.Instance.PopAsync();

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
        #endregion

        #region HTTP Requests for Folders

        /// <summary>
        /// Moves the folder to trash on the server. The confirmation dialog has already been shown
        /// by TrashButton_ClickedAsync.
        /// </summary>
        async Task TrashFolderAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading();

                    var response = await RestHelper.TrashFolderAsync(_vaultItem.ItemID);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();
                    // Only IsTrashed is set here. The broadcast then lets listeners move the
                    // folder out of the live view.
                    _vaultItem.IsTrashed = true;
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.UpdateLocalVaultItem), _vaultItem);

                    var toastConfig = new ToastConfig($"Folder \"{_vaultItem.Name}\" moved to trash.");
                    toastConfig.BackgroundColor = Color.FromHex("D1EDE3");
                    toastConfig.MessageTextColor = Color.FromHex("1E1E1E");
                    toastConfig.Position = ToastPosition.Top;
                    toastConfig.Duration = TimeSpan.FromSeconds(3);

                    // PopAllAsync closes every open popup, not just this one, and the toast is
                    // shown after the stack is cleared.
                    await PopupNavigation.Instance.PopAllAsync();
                    UserDialogs.Instance.Toast(toastConfig);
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
        /// Runs without the connectivity check or loading dialog the other requests use. A restore
        /// that does not complete shows an error alert instead of returning silently.
        /// </summary>
        async Task RestoreFolderAsync()
        {
            try
            {
                // Stays null for an item with no parent, which is the signal to restore directly
                // without asking where.
                RestSharp.IRestResponse<int> checkResponse = null;

                // Only an item that had a parent folder needs its restore location checked.
                if (_vaultItem.ParentItemID != null)
                {
                    checkResponse = await RestHelper.CheckRestoreLocationAsync(_vaultItem.ParentItemID.Value);
                }

                // A null checkResponse means the folder sat at vault home, so it is restored
                // straight away and the method returns.
                if (checkResponse == null)
                {
                    var response = await RestHelper.RestoreFolderAsync(_vaultItem.ItemID);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        // Restore failures get a visible alert, unlike trash and delete, which
                        // return quietly.
                        UserDialogs.Instance.Alert("Error restoring, please try again.");
                        return;
                    }

                    // All three trash/delete flags are cleared so the item counts as live again on
                    // this side.
                    _vaultItem.IsTrashed = false;
                    _vaultItem.IsDeleted = false;
                    _vaultItem.IsSubTrashed = false;
                    // Restores broadcast under MoveLocalVaultItem rather than
                    // UpdateLocalVaultItem, since the item goes back into a folder listing.
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.MoveLocalVaultItem), _vaultItem);

                    var toastConfig = new ToastConfig($"Folder \"{_vaultItem.Name}\" was restored.");
                    toastConfig.BackgroundColor = Color.FromHex("D1EDE3");
                    toastConfig.MessageTextColor = Color.FromHex("1E1E1E");
                    toastConfig.Position = ToastPosition.Top;
                    toastConfig.Duration = TimeSpan.FromSeconds(3);

                    await PopupNavigation.Instance.PopAllAsync();
                    UserDialogs.Instance.Toast(toastConfig);

                    return;
                }

                // A positive Data from the location check is treated as a missing parent. A zero
                // or negative value restores under the old parent with no prompt.
                if (checkResponse.Data > 0)
                {
                    if (!await UserDialogs.Instance.ConfirmAsync($"The parent folder of this folder has been trashed or deleted.", "Restore To Vault Home", "Restore"))
                    {
                        return;
                    }

                    // Only the local copy is changed, so listeners place the item at vault home.
                    // The restore request below still sends only ItemID.
                    _vaultItem.ParentItemID = null;
                }

                // Reached either after the user accepted a restore to vault home or when the
                // parent check was not positive.
                var responseRestore = await RestHelper.RestoreFolderAsync(_vaultItem.ItemID);

                if (responseRestore.StatusCode == HttpStatusCode.Forbidden)
                {
                    AppCommonHelper.SignOutPrompt();
                    return;
                }

                if (responseRestore.ResponseStatus != ResponseStatus.Completed)
                {
                    UserDialogs.Instance.Alert("Error restoring, please try again.");
                    return;
                }

                _vaultItem.IsTrashed = false;
                _vaultItem.IsDeleted = false;
                _vaultItem.IsSubTrashed = false;
                MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.MoveLocalVaultItem), _vaultItem);

                var toastConfig1 = new ToastConfig($"Folder \"{_vaultItem.Name}\" was restored.");
                toastConfig1.BackgroundColor = Color.FromHex("D1EDE3");
                toastConfig1.MessageTextColor = Color.FromHex("1E1E1E");
                toastConfig1.Position = ToastPosition.Top;
                toastConfig1.Duration = TimeSpan.FromSeconds(3);

                await PopupNavigation.Instance.PopAllAsync();
                UserDialogs.Instance.Toast(toastConfig1);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Permanently deletes a trashed folder after the single confirmation in
        /// DeleteButton_ClickedAsync. No toast is shown on success.
        /// </summary>
        async Task DeleteFolderAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading();

                    var response = await RestHelper.DeleteFolderAsync(_vaultItem.ItemID);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();
                    // IsDeleted is set while IsTrashed stays as it was. Listeners receive both
                    // flags through the broadcast.
                    _vaultItem.IsDeleted = true;
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.UpdateLocalVaultItem), _vaultItem);

                    // Closes the whole popup stack, so any popup underneath this one is closed as
                    // well.
                    await PopupNavigation.Instance.PopAllAsync();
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
        #endregion

        #region HTTP Requests for Files

        /// <summary>
        /// Same steps as TrashFolderAsync but with the file endpoint and a file-worded toast.
        /// </summary>
        async Task TrashFileAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading();

                    var response = await RestHelper.TrashFileAsync(_vaultItem.ItemID);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();
                    _vaultItem.IsTrashed = true;
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.UpdateLocalVaultItem), _vaultItem);

                    var toastConfig = new ToastConfig($"File \"{_vaultItem.Name}\" moved to trash.");
                    toastConfig.BackgroundColor = Color.FromHex("D1EDE3");
                    toastConfig.MessageTextColor = Color.FromHex("1E1E1E");
                    toastConfig.Position = ToastPosition.Top;
                    toastConfig.Duration = TimeSpan.FromSeconds(3);

                    // The stack is cleared first so the toast is not drawn behind a closing popup.
                    await PopupNavigation.Instance.PopAllAsync();

                    UserDialogs.Instance.Toast(toastConfig);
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
        /// Restores a trashed file by the same steps as RestoreFolderAsync, and likewise clears
        /// ParentItemID once the user accepts a restore to vault home.
        /// </summary>
        async Task RestoreFileAsync()
        {
            try
            {
                RestSharp.IRestResponse<int> checkResponse = null;

                if (_vaultItem.ParentItemID != null)
                {
                    checkResponse = await RestHelper.CheckRestoreLocationAsync(_vaultItem.ParentItemID.Value);
                }

                // A file with no ParentItemID is restored directly. The branch below handles files
                // that had a parent folder.
                if (checkResponse == null)
                {
                    var response = await RestHelper.RestoreFileAsync(_vaultItem.ItemID);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        UserDialogs.Instance.Alert("Error restoring, please try again.");
                        return;
                    }

                    _vaultItem.IsTrashed = false;
                    _vaultItem.IsDeleted = false;
                    _vaultItem.IsSubTrashed = false;
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.MoveLocalVaultItem), _vaultItem);

                    var toastConfig = new ToastConfig($"File \"{_vaultItem.Name}\" was restored.");
                    toastConfig.BackgroundColor = Color.FromHex("D1EDE3");
                    toastConfig.MessageTextColor = Color.FromHex("1E1E1E");
                    toastConfig.Position = ToastPosition.Top;
                    toastConfig.Duration = TimeSpan.FromSeconds(3);

                    await PopupNavigation.Instance.PopAllAsync();

                    UserDialogs.Instance.Toast(toastConfig);

                    return;
                }

                // Only a positive Data asks the user. Declining leaves the file in trash and this
                // popup open.
                if (checkResponse.Data > 0)
                {
                    if (!await UserDialogs.Instance.ConfirmAsync($"The parent folder of this file has been trashed or deleted.", "Restore To Vault Home", "Restore"))
                    {
                        return;
                    }

                    _vaultItem.ParentItemID = null;
                }

                var responseRestore = await RestHelper.RestoreFileAsync(_vaultItem.ItemID);

                if (responseRestore.StatusCode == HttpStatusCode.Forbidden)
                {
                    AppCommonHelper.SignOutPrompt();
                    return;
                }

                if (responseRestore.ResponseStatus != ResponseStatus.Completed)
                {
                    UserDialogs.Instance.Alert("Error restoring, please try again.");
                    return;
                }

                _vaultItem.IsTrashed = false;
                _vaultItem.IsDeleted = false;
                _vaultItem.IsSubTrashed = false;
                MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.MoveLocalVaultItem), _vaultItem);

                var toastConfig1 = new ToastConfig($"File \"{_vaultItem.Name}\" was restored.");
                toastConfig1.BackgroundColor = Color.FromHex("D1EDE3");
                toastConfig1.MessageTextColor = Color.FromHex("1E1E1E");
                toastConfig1.Position = ToastPosition.Top;
                toastConfig1.Duration = TimeSpan.FromSeconds(3);

                await PopupNavigation.Instance.PopAllAsync();

                UserDialogs.Instance.Toast(toastConfig1);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same as DeleteFolderAsync but with the file endpoint. After a completed response only
        /// IsDeleted changes locally.
        /// </summary>
        async Task DeleteFileAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var dlgLoading = UserDialogs.Instance.Loading();

                    var response = await RestHelper.DeleteFileAsync(_vaultItem.ItemID);

                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        dlgLoading?.Hide();
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        return;
                    }

                    dlgLoading?.Hide();
                    // The flag is set before the broadcast so listeners can drop the file from
                    // their trash list.
                    _vaultItem.IsDeleted = true;
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, nameof(JaltaRix.Views.Vault.VaultNavigationPage.UpdateLocalVaultItem), _vaultItem);

                    await PopupNavigation.Instance.PopAllAsync();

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
        #endregion

        #region Sharing Helpers

        /// <summary>
        /// Both sharing paths push ItemSharePopover above this popup with a fresh converted copy of
        /// the item.
        /// </summary>
        async Task ShareViaCopyLinkAsync()
        {
            await PopupNavigation.Instance.PushAsync(new ItemSharePopover(ToVaultItem(_vaultItem), false));
        }

        async Task ShareViaEmailAsync()
        {
            await PopupNavigation.Instance.PushAsync(new ItemSharePopover(ToVaultItem(_vaultItem), true));
        }

        /// <summary>
        /// The move and share popups are the vault's shared ones and take ALRITRA.Core's item.
        /// </summary>
        static ALRITRA.Core.Models.Vault.VaultItem ToVaultItem(TPVaultItem item)
        {
            // Builds a new object on every call, copying all sixteen fields by value or reference,
            // so a popup holding the copy won't see later changes to _vaultItem.
            return new ALRITRA.Core.Models.Vault.VaultItem
            {
                ItemID = item.ItemID, UserID = item.UserID, ParentItemID = item.ParentItemID, BlobName = item.BlobName,
                Name = item.Name, Description = item.Description, FileSize = item.FileSize, IsFolder = item.IsFolder,
                CreatedDate = item.CreatedDate, IsStarred = item.IsStarred, IsTrashed = item.IsTrashed,
                TrashedDate = item.TrashedDate, MimeType = item.MimeType, HasThumbnail = item.HasThumbnail,
                IsDeleted = item.IsDeleted, IsSubTrashed = item.IsSubTrashed
            };
        }
        #endregion

        #region Download Helpers

        /// <summary>
        /// On success only this popup is closed, with PopAsync, and then the "Downloading" toast is
        /// shown.
        /// </summary>
        async Task AttemptDownloadAsync(string url, string fileName)
        {
            try
            {
                // if another background download is in progress, alert user and return
                var result = false;
                // Android uses the async start that takes a file name, and iOS the sync one that
                // takes it too. On any other platform, result stays false and the user sees
                // the wait message.
                if (Device.RuntimePlatform == Device.Android)
                {
                    result = await DependencyService.Get<IBackgroundDownloadService>().StartDownloadFileFromUrlAsync(url, fileName);
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    result = DependencyService.Get<IBackgroundDownloadService>().StartDownloadFileFromUrl(url, fileName);
                }
                // False covers both a download already running and a platform that is neither
                // Android nor iOS, and the same wait message appears in both cases.
                if (result == false)
                {
                    await UserDialogs.Instance.AlertAsync("Please wait for the current download to complete.", null);
                    return;
                }

                // otherwise, proceed with new background download
                var toastConfig = new ToastConfig($"Downloading \"{_vaultItem.Name}\".");
                toastConfig.BackgroundColor = Color.FromHex("D1EDE3");
                toastConfig.MessageTextColor = Color.FromHex("1E1E1E");
                toastConfig.Position = ToastPosition.Top;
                toastConfig.Duration = TimeSpan.FromSeconds(3);

                // The popup stays open when the download did not start, so the user can retry
                // after the current one ends.
                await PopupNavigation.Instance.PopAsync();
                UserDialogs.Instance.Toast(toastConfig);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion
    }
}
