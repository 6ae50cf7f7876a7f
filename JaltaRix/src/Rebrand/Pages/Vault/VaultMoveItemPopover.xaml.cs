/*
 * Lets the user pick a destination folder for one vault item by browsing the vault's folder tree
 * one level at a time. A stack of visited folders, seeded with a sentinel root item, tracks the
 * current location, and its top decides which subfolders are fetched, which header is shown and
 * whether "move here" is enabled. Selecting a folder pushes it and refetches, while the back
 * control pops a level or closes the popup at root. A new folder created from here triggers a
 * refetch through the "UpdateFolderList" message this page subscribes to while open. A successful
 * move updates the item's ParentItemID, broadcasts "MoveLocalVaultItem" and closes the popup with
 * a toast.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Interfaces;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Templates.Features.Vault;
using JaltaRix.Services.Api;
using ALRITRA.Core.Models.Vault;
using Xamarin.Essentials;
using ALRITRA.Core.DTOs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace JaltaRix.Rebrand.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultMoveItemPopover : BaseBCPopupPage
    {
        private VaultItem _vaultItem;
        private readonly VaultApiService _vaultApiService;
        /// <summary>
        /// Stays false until a move request returns, then holds that request's Success flag.
        /// </summary>
        public bool MoveSuccessful;
        private ObservableCollection<VaultItem> _folders = new ObservableCollection<VaultItem>();
        /// <summary>
        /// Navigation path; its bottom is always _rootVaultItem, because the back handler never
        /// pops when the root is on top.
        /// </summary>
        private Stack<VaultItem> _parentItemIdStack = new Stack<VaultItem>();
        /// <summary>
        /// Sentinel for the vault's top level, compared by reference rather than by ItemID, and
        /// turned into a null parent id in API calls.
        /// </summary>
        private VaultItem _rootVaultItem = new VaultItem { ItemID = 0 };

        public VaultMoveItemPopover(VaultItem vaultItem)
        {
            InitializeComponent();

            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
            // Pushed before InitPage so that the Peek calls in FetchFoldersAsync and IsAtRoot
            // never hit an empty stack, which would throw.
            _parentItemIdStack.Push(_rootVaultItem);
            _vaultItem = vaultItem;
            // InitPage is async void, so the constructor returns before the first fetch finishes,
            // and its errors are reported inside InitPage.
            InitPage();
        }

        private async void InitPage()
        {
            try
            {
                UpdatePopoverLabels();
                // The int payload is ignored; any "UpdateFolderList" message simply refetches the
                // level on top of the stack.
                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateFolderList", async (sender, param) => await UpdateFolderList(sender, param));
                await FetchFoldersAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnDisappearing()
        {
            // Removes the subscription so broadcasts sent after the popup disappears no longer
            // trigger fetches on it.
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateFolderList");
            base.OnDisappearing();
        }

        private void UpdatePopoverLabels()
        {
            // For an item named Docs, this gives the title resource followed by "Docs" in quotes.
            PageHeader.Text = $"{AppResources.VaultMoveItemTitle}\"{_vaultItem.Name}\"";
            LabelRootPageHeader.Text = _vaultItem.IsFolder ? AppResources.VaultMoveItemFolderText : AppResources.VaultMoveItemText;
        }

        private void UpdateFolderListSize()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // With 0 folders, or 3 or more, the height is 250; otherwise it is 60 per row, so
                // 1 folder gives 60 and 2 give 120.
                FoldersListView.HeightRequest = (_folders?.Count == 0) || (_folders.Count >= 3) ? 250 : _folders.Count * 60;
            });
        }

        private async void CloseGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// At root this closes the popup; otherwise it pops one level and restores the matching
        /// header before refetching.
        /// </summary>
        private async void BackButton_Clicked()
        {
            try
            {
                if (_parentItemIdStack.Peek() != _rootVaultItem)
                {
                    // if second level folder is 2 items in the stack, go back to root
                    if (_parentItemIdStack.Count == 2)
                    {
                        _parentItemIdStack.Pop();
                        SetupRootView();
                    }
                    else
                    {
                        _parentItemIdStack.Pop();
                        SetupFolderView(_parentItemIdStack.Peek());
                    }

                    await FetchFoldersAsync();
                }
                else
                {
                    await ClosePopup();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetMoveHereButtonState()
        {
            // For an item in folder 42, the button is disabled only while viewing folder 42; for
            // an item at the top level (null parent), it is enabled only inside some folder.
            ButtonMoveHere.IsEnabled = _vaultItem.ParentItemID is { } ?
                                          _vaultItem.ParentItemID != _parentItemIdStack.Peek().ItemID :
                                          _parentItemIdStack.Peek() != _rootVaultItem;
        }

        private async void MoveHereButton_Clicked(object sender, EventArgs e)
        {
            ApiRequestResult result;
            
            // These checks repeat the button-state rule, so a tap on the current location shows an
            // alert instead of sending a request.
            if (IsAtRoot())
            {
                if (_vaultItem.ParentItemID == null)
                {
                    await UserDialogs.Instance.AlertAsync("Can't move", "File already here - Home");
                    return;
                }
            }
            
            if (!IsAtRoot())
            {
                if (_vaultItem.ParentItemID is { } && _vaultItem.ParentItemID == _parentItemIdStack.Peek().ItemID)
                {
                    await UserDialogs.Instance.AlertAsync("Can't move", "File already here");
                    return;
                }
            }

            // A null parent id is sent for a move to the top level; the local ParentItemID is
            // updated before the request in both branches.
            if (_parentItemIdStack.Peek() == _rootVaultItem)
            {
                _vaultItem.ParentItemID = null;
                result = await _vaultApiService.MoveVaultItemAsync(_vaultItem.ItemID, null);
            }
            else
            {
                _vaultItem.ParentItemID = _parentItemIdStack.Peek().ItemID;
                result = await _vaultApiService.MoveVaultItemAsync(_vaultItem.ItemID, _parentItemIdStack.Peek().ItemID);
            }

            MoveSuccessful = result.Success;

            if (MoveSuccessful)
            {
                // Sends the item with its new ParentItemID so that subscribers can update their
                // own lists without a refetch.
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "MoveLocalVaultItem", _vaultItem);
            }

            // The popup closes before the toast, which shows for 3000 ms and is flagged as an
            // error when the move failed.
            await ClosePopup();
            await ToastBar.ShowAsync(MoveSuccessful ? $"\"{_vaultItem.Name}\"{AppResources.VaultMoveItemSuccessToast}" : $"Error, \"{_vaultItem.Name}\"{AppResources.VaultMoveItemFailedToast}", 3000, !MoveSuccessful, true, "");
        }

        private async void ButtonNewFolder_Clicked(object sender, EventArgs e)
        {
            try
            {
                // At root the sentinel's id is read but not used; null is passed instead, so the
                // new folder goes to the top level.
                var folderId = _parentItemIdStack.Peek().ItemID;
                CreateNewFolderPopover createNewFolderPopover = IsAtRoot() ? 
                    new CreateNewFolderPopover(null) : new CreateNewFolderPopover(folderId) ;
                // The handler runs when the child popup closes and refetches only if that popup
                // reports a created folder.
                createNewFolderPopover.Disappearing += CreateNewFolderPopover_Disappearing;
                await ShowPopupPageAsync(createNewFolderPopover, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CreateNewFolderPopover_Disappearing(object sender, EventArgs e)
        {
            if ((sender as CreateNewFolderPopover).FolderCreated)
            {
                // Goes through this page's own subscription, which reloads the current level so
                // that the new folder appears.
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateFolderList", 0);
            }
        }

        private async void FoldersListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var folder = e.SelectedItem as VaultItem;

            // Null selections and trashed items are ignored, and non-folder items fall through
            // with no effect.
            if (folder == null || folder.IsTrashed)
            {
                return;
            }

            if (folder.IsFolder)
            {
                // Pushed before the view setup and the fetch, since both read the stack top to
                // decide what to show and load.
                _parentItemIdStack.Push(folder);
                SetupFolderView(folder);
                await FetchFoldersAsync();
            }
        }

        private void SetFolderListLoading(bool isLoading)
        {
            FoldersListViewLayout.IsVisible = !isLoading;
            FolderListLoadingView.IsVisible = isLoading;
        }

        private void SetupRootView()
        {
            FolderLayout.IsVisible = false;
            LabelRootPageHeader.IsVisible = true;
            PageHeader.IconControl.ResourceId = "bc-icons-fa-close-gray.svg";
            PageHeader.IconControl.WidthRequest = 14;
            PageHeader.IconControl.HeightRequest = 14;
        }

        private void SetupFolderView(VaultItem vaultItem)
        {
            PageHeader.IconControl.ResourceId = "arrow-left-purple.svg";
            PageHeader.IconControl.WidthRequest = 21;
            PageHeader.IconControl.HeightRequest = 13;
            FolderLayout.IsVisible = true;
            LabelRootPageHeader.IsVisible = false;

            LabelFolderName.Text = vaultItem.Name;
            LabelFolderDescription.Text = vaultItem.Description;
            // Date and time use the current culture's short patterns, for example "Created on
            // 3/4/2024 at 5:06 PM" under en-US.
            var createdDate = vaultItem.CreatedDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "");
            var createdTime = vaultItem.CreatedDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern ?? "");
            LabelFolderCreatedDate.Text = $"Created on {createdDate} at {createdTime}";
        }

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

        private bool IsAtRoot()
        {
            // Reference comparison with the sentinel, so only the object pushed in the constructor
            // counts as root.
            return _parentItemIdStack.Peek() == _rootVaultItem;
        }

        private async Task FetchFoldersAsync()
        {
            try
            {
                // When offline, only an alert is shown and the list, loading view and button state
                // stay as they were.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    SetFolderListLoading(true);
                    ApiRequestResult<List<VaultItem>> result;

                    var selectedFolder = _parentItemIdStack.Peek();

                    if (selectedFolder == _rootVaultItem)
                    {
                        result = await _vaultApiService.GetSubfoldersAsync(null);
                    }
                    else
                    {
                        result = await _vaultApiService.GetSubfoldersAsync(selectedFolder.ItemID);
                    }

                    if (!result.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                        return;
                    }

                    // Keeps non-trashed folders other than the item being moved, so a folder can't
                    // be chosen as its own destination, and sorts them by name.
                    var folders = result.Value.Where(x =>
                          x.IsFolder &&
                          !x.IsTrashed &&
                          x.ItemID != _vaultItem.ItemID 
                         ).OrderBy(x => x.Name).ToList();

                    _folders = new ObservableCollection<VaultItem>(folders);
                    FoldersListView.ItemsSource = _folders;
                    // Recomputed on every fetch because the answer depends on which folder is on
                    // top of the stack.
                    SetMoveHereButtonState();
                           
                    SetFolderListLoading(false);
                    UpdateFolderListSize();
                    // Runs after SetFolderListLoading(false), so an empty level hides the list
                    // layout that the previous call had shown.
                    FoldersListViewLayout.IsVisible = _folders.Count > 0;
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // Any other failure during the fetch is reported and followed by a generic alert
                // on this page.
                await this.DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
        }
    }
}
