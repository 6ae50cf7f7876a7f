/*
 * Shows a popup that lets the user pick a destination folder in the vault and move one item there.
 * A stack of opened folders records where the user is, with a null entry at the bottom standing
 * for the vault root. Selecting a folder pushes it and Back pops it, and after either step
 * FetchFoldersAsync reloads the subfolders of whatever is on top of the stack. Move Here checks
 * the destination, asks the user to confirm, calls the move API and broadcasts the moved item.
 * Creating a folder sends an "UpdateFolderList" message, which the subscription set up in
 * OnAppearing turns into another reload.
 */
using System;
using System.Collections.Generic;
using JaltaRix.Helpers;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using JaltaRix.Pages.Vault;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Vault.Requests;
using ALRITRA.Core.Models.Vault;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PopupPage = Rg.Plugins.Popup.Pages.PopupPage;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovePopover : PopupPage
    {
        /// <summary>
        /// Holds the folders currently bound to FoldersListView and is replaced on each fetch.
        /// </summary>
        private ObservableCollection<VaultItem> _folders = new ObservableCollection<VaultItem>();
        /// <summary>
        /// Holds the path of opened folders, with the top entry as the folder being viewed and a
        /// null entry at the bottom for the root.
        /// </summary>
        private Stack<VaultItem> _parentItemIdStack = new Stack<VaultItem>();

        private VaultItem _vaultItem;
        private readonly VaultApiService _vaultApiService;

        public MovePopover(VaultItem vaultItem)
        {
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

            // Seeds the root marker so that Peek never meets an empty stack, and IsAtRoot is true
            // until a folder is opened.
            _parentItemIdStack.Push(null);

            _vaultItem = vaultItem;

            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            try
            {
                // Reloads the list whenever any sender posts "UpdateFolderList", including this
                // popup after it creates a folder. The int argument is ignored.
                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateFolderList", async (sender, param) =>
                {
                    await UpdateFolderList(sender, param);
                });

                // Loads the root's subfolders first, because the stack holds only the root marker
                // at this point.
                await FetchFoldersAsync();

                base.OnAppearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnDisappearing()
        {
            // Pairs with the subscription in OnAppearing, so reloads stop once the popup is gone.
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateFolderList");
            base.OnDisappearing();
        }

        #region Event Handlers

        private async void CloseButton_Clicked(object sender, EventArgs e)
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

        private async void CloseGestureRecognizer_Tapped(object sender, EventArgs e)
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

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Never pops the root marker, which keeps the stack non-empty for the Peek calls
                // below. For example, [B, A, root] becomes [A, root] and the label reads "A". A
                // second press gives [root], the label reads "Vault" and Close is shown again.
                if (!IsAtRoot())
                {
                    _parentItemIdStack.Pop();
                }

                if (IsAtRoot())
                {
                    CurrentFolderLabel.Text = "Vault";

                    CloseButtonLayout.IsVisible = true;
                    BackButtonLayout.IsVisible = false;
                }
                else
                {
                    CurrentFolderLabel.Text = _parentItemIdStack.Peek().Name;
                }

                await FetchFoldersAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void MoveHereButton_Clicked(object sender, EventArgs e)
        {
            // Stops the move when the item already sits in the folder being viewed. A null
            // ParentItemID means the item is at the root.
            if (IsAtRoot() && _vaultItem.ParentItemID == null)
            {
                await UserDialogs.Instance.AlertAsync("Can't move", "File already here - Home");
                return;
            }

            if (!IsAtRoot() && _vaultItem.ParentItemID == _parentItemIdStack.Peek().ItemID)
            {
                await UserDialogs.Instance.AlertAsync("Can't move", "File already here");
                return;
            }

            if (IsAtRoot())
            {
                var result = await UserDialogs.Instance.ConfirmAsync($"Confirm move to the Vault Home Folder.", "Move file", "Confirm");
                if (!result)
                    return;
            }
            else
            {
                var result = await UserDialogs.Instance.ConfirmAsync($"Confirm move to the {_parentItemIdStack.Peek().Name} folder.", "Move file", "Confirm");
                if (!result)
                    return;
            }

            // Sets the local copy's parent before the API call, so the item broadcast below
            // already carries the new location.
            if (IsAtRoot())
            {
                _vaultItem.ParentItemID = null;

                await _vaultApiService.MoveVaultItemAsync(_vaultItem.ItemID, null);
            }
            else
            {
                _vaultItem.ParentItemID = _parentItemIdStack.Peek().ItemID;

                await _vaultApiService.MoveVaultItemAsync(_vaultItem.ItemID, _parentItemIdStack.Peek().ItemID);
            }

            // Hands the updated item to subscribers so they can apply the move to their own data
            // without reloading.
            MessagingCenter.Send(Application.Current, "MoveLocalVaultItem", _vaultItem);

            var toastConfig = new ToastConfig($"\"{_vaultItem.Name}\" was moved.")
            {
                BackgroundColor = Color.FromHex("D1EDE3"),
                MessageTextColor = Color.FromHex("1E1E1E"),
                Position = ToastPosition.Bottom,
                Duration = TimeSpan.FromSeconds(3)
            };

            // Closes the popup first and then shows the toast built above, so the toast appears
            // over the underlying page.
            await PopupNavigation.Instance.PopAsync();
            UserDialogs.Instance.Toast(toastConfig);
        }

        private async void CreateFolderTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var promptConfig = new PromptConfig
                {
                    InputType = InputType.Name,
                    CancelText = "Cancel",
                    OkText = "Create",
                    IsCancellable = true,
                    Title = "New Folder",
                    Placeholder = "Enter a Name",
                    MaxLength = 50
                };

                var result = await UserDialogs.Instance.PromptAsync(promptConfig);

                if (!result.Ok)
                {
                    return;
                }

                var newFolderParam = new NewFolderParam();

                // Leaves Name unset when the prompt returns empty text.
                if (!string.IsNullOrEmpty(result.Text))
                {
                    newFolderParam.Name = result.Text;
                }

                // Creates the new folder inside the folder being viewed, or at the root when the
                // top entry is the null marker.
                if (_parentItemIdStack.Peek() == null)
                {
                    newFolderParam.ParentItemID = null;
                }
                else
                {
                    newFolderParam.ParentItemID = _parentItemIdStack.Peek().ItemID;
                }

                var folder = await _vaultApiService.CreateNewFolderAsync(newFolderParam);

                // Triggers the subscription from OnAppearing, so the new folder shows up in the
                // current listing.
                MessagingCenter.Send(Application.Current, "UpdateFolderList", 0);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void FoldersListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            VaultItem vaultItem = e.SelectedItem as VaultItem;

            // Ignores deselection (null) and trashed entries, although FetchFoldersAsync already
            // filters out trashed items.
            if (vaultItem == null || vaultItem.IsTrashed)
            {
                return;
            }

            // Only folders open a level. Choosing another kind of item does nothing.
            if (vaultItem.IsFolder)
            {
                // Makes the chosen folder the current location. Close is swapped for Back, since
                // there is now a level to return to.
                _parentItemIdStack.Push(vaultItem);

                CurrentFolderLabel.Text = vaultItem.Name;

                CloseButtonLayout.IsVisible = false;
                BackButtonLayout.IsVisible = true;

                await FetchFoldersAsync();
            }
        }

        #endregion

        #region Event Triggered Codes

        /// <summary>
        /// Serves as the message handler and reports failures itself, because MessagingCenter
        /// callbacks have no caller to catch them.
        /// </summary>
        public async Task UpdateFolderList(object sender, int param)
        {
            try
            {
                await FetchFoldersAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the top of the stack, where a null entry marks the vault root.
        /// </summary>
        private bool IsAtRoot()
        {
            return _parentItemIdStack.Peek() == null;
        }

        /// <summary>
        /// Fetches the subfolders of the top stack entry and rebinds the list. Without internet
        /// access it only shows an alert and leaves the current list in place.
        /// </summary>
        private async Task FetchFoldersAsync()
        {
            try
            {
                var connectivity = DependencyService.Get<IConnectivity>();

                if (connectivity.HasInternetAccess())
                {
                    ApiRequestResult<List<VaultItem>> resultVaultItems;

                    // Passes null to request the root's subfolders, or passes the current folder's
                    // ItemID otherwise.
                    if (_parentItemIdStack.Peek() == null)
                    {
                        resultVaultItems = await _vaultApiService.GetSubfoldersAsync(null);
                    }
                    else
                    {
                        resultVaultItems = await _vaultApiService.GetSubfoldersAsync(_parentItemIdStack.Peek().ItemID);
                    }

                    // Keeps the previous list on failure and only tells the user.
                    if (!resultVaultItems.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                        return;
                    }

                    //only include active folders and *NOT* the current file which is to be moved - vaultItem
                    var folders = resultVaultItems.Value.Where(x => x.IsFolder && !x.IsTrashed && !(x.ItemID == _vaultItem.ItemID)).OrderBy(x => x.Name).ToList();

                    // Uses a new collection each time and reassigns ItemsSource so the list view
                    // shows the fresh result.
                    _folders = new ObservableCollection<VaultItem>(folders);
                    FoldersListView.ItemsSource = _folders;
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                // Reports the exception and also tells the user, unlike the other handlers, which
                // only report.
                RaygunHelper.SendInBackground(ex);

                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
        }

        #endregion
    }
}
