/*
 * Loads the vault listing for one page (a folder, the root, trash, starred items or search
 * results) from _vaultApiService into the view model's lists, then shows the list that matches the
 * current mode. The mode flags IsSearchView, IsTrashView and IsStarView decide which fetch runs
 * and which list UpdateVaultNavigationPageListView binds, so the fetch methods must finish before
 * that call. Ordinary folder listings are paged through VaultItemsPageParam.PageNumber and
 * CanLoadMore, with a load-more handler attached once a full page of files is present. The page
 * also mirrors the upload queue in App.VaultUploadManager, showing only the pending uploads whose
 * target is this folder. Fetch failures and exceptions are mostly reported through RaygunHelper
 * and returned as false instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using JaltaRix.Classes;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Models.Vault;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Vault;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Controls;
using System.Collections.ObjectModel;
using JaltaRix.Services.Api;
using JaltaRix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Connectivity = Xamarin.Essentials.Connectivity;
using VaultItem = ALRITRA.Core.Models.Vault.VaultItem;
namespace JaltaRix.Rebrand.Pages.Vault
{
    public partial class VaultPage : BasePage<VaultPageViewModel>
    {
        /// <summary>
        /// Refreshes the upload banner and the pending-upload list for this folder. The label shows
        /// this folder's uploads against the whole queue, e.g. "2 of 5" when two of five queued
        /// files target this folder. When none are left and refreshOnEmpty is set, the listing is
        /// reloaded from page one so finished uploads appear.
        /// </summary>
        private async Task UpdateUploadLayoutAsync(bool refreshOnEmpty = false)
        {
            var tempLocalFiles = FetchTempLocalFiles();

            // SetUploadLayoutPaused updates the label later, on the main thread, in the same
            // format as the next line, so the label ends the same either way.
            SetUploadLayoutPaused(App.VaultUploadManager.Stopped);

            UploadStatusLabel.Text = App.VaultUploadManager.Stopped ? AppResources.VaultFileUploadsPaused : $"{AppResources.VaultFileUploadStatusText}{tempLocalFiles.Count.ToString()} of {App.VaultUploadManager.TempLocalFiles.Count.ToString()}";
            if (tempLocalFiles.Count > 0)
            {
                if (VaultItemsEmptyList.IsVisible)
                {
                    VaultItemsEmptyList.IsVisible = false;
                }

                VaultUploadListLayout.IsVisible = true;
                VaultItemUploadListView.ItemsSource = new ObservableCollection<TPTempVaultUpload>(tempLocalFiles);

                // Each upload row is given 66 units plus 50 for the header, e.g. three uploads
                // request a height of 248.
                VaultItemUploadListView.MinimumHeightRequest = 66 * tempLocalFiles.Count + 50;
            }
            else
            {
                VaultUploadListLayout.IsVisible = false;

                if (refreshOnEmpty)
                {
                    await FetchAppropriateListViewItems(true);

                    // The reload may leave an empty-state view visible, so RefreshPageListView is
                    // also called to redraw the page.
                    if (NoFilesView.IsVisible || VaultItemsEmptyList.IsVisible)
                    {
                        RefreshPageListView();
                    }
                }
            }
        }

        /// <summary>
        /// Reloads quota, then the data for the current mode; search, trash and star views each
        /// return their own result early. In the default mode, paging restarts at page one and
        /// folders and files are both fetched, even if the first fetch fails, and the result is
        /// true only when both succeed. Any exception is reported and returns false.
        /// </summary>
        private async Task<bool> ResetVaultData()
        {
            try
            {
                await GetVaultAccountQuotaInfoAsync();

                if (ViewModel.IsSearchView)
                {
                    return await SetupSearchView();
                }
                if (ViewModel.IsTrashView)
                {
                    return await FetchTrashedVaultItemsAsync();
                }

                if (ViewModel.IsStarView)
                {
                    return await SetupStarView();
                }

                // Resetting first makes FetchVaultItemsAsync request page one and replace
                // ViewModel.Files instead of appending to it.
                ViewModel.VaultItemsPageParam.PageNumber = 1;
                ViewModel.CanLoadMore = true;

                var fetchFoldersSuccess = await FetchFoldersAsync();
                var fetchFileItemsSuccess = await FetchVaultItemsAsync();

                SetupDefaultView();
                return fetchFoldersSuccess && fetchFileItemsSuccess;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
        /// <summary>
        /// Initial load. The vault account ID is fetched and stored in AppSettings only while it is
        /// still 0, so later loads skip that request. Trash view then loads only the trash list and
        /// every other mode loads folders and files. Unlike ResetVaultData, paging is not reset and
        /// search and star modes are not handled separately.
        /// </summary>
        private async Task<bool> FetchVaultData()
        {
            try
            {
                if (AppSettings.VaultAccountID == 0)
                {
                    var vaultAccountRequestResult = await _vaultApiService.GetVaultAccountAsync();
                    AppSettings.VaultAccountID = vaultAccountRequestResult.Value;
                }

                await GetVaultAccountQuotaInfoAsync();

                if (!ViewModel.IsTrashView)
                {
                    var fetchFoldersSuccess = await FetchFoldersAsync();
                    var fetchVaultItemsSuccess = await FetchVaultItemsAsync();

                    return fetchFoldersSuccess && fetchVaultItemsSuccess;
                }

                return await FetchTrashedVaultItemsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Fetch results are ignored: the list is redisplayed afterwards even when a fetch failed,
        /// so it shows whatever the view model already holds. resetLazyLoading restarts paging at
        /// page one before fetching.
        /// </summary>
        private async Task FetchAppropriateListViewItems(bool resetLazyLoading = false)
        {
            if (resetLazyLoading)
            {
                ViewModel.VaultItemsPageParam.PageNumber = 1;
                ViewModel.CanLoadMore = true;
            }

            if (!ViewModel.IsTrashView)
            {
                await FetchFoldersAsync();
                await FetchVaultItemsAsync();
            }
            else
            {
                await FetchTrashedVaultItemsAsync();
            }

            UpdateVaultNavigationPageListView();
        }

        /// <summary>
        /// Leaves only the loading layout visible, hiding both empty states and the list.
        /// </summary>
        private void SetVaultListLoading()
        {
            VaultItemsEmptyList.IsVisible = false;
            VaultTrashEmptyLayout.IsVisible = false;
            VaultItemsListLoadingLayout.IsVisible = true;
            VaultItemsListLayout.IsVisible = false;
        }

        /// <summary>
        /// Re-sorts the folder and file lists already in memory, with no network call, and returns
        /// to the default view.
        /// </summary>
        private void AllButton_Tapped(object sender, EventArgs e)
        {
            ViewModel.Folders = SortListByGVI(ViewModel.Folders);
            ViewModel.Files = SortListByGVI(ViewModel.Files);

            SetupDefaultView();
        }
        /// <summary>
        /// Toggles star mode: leaving it re-sorts the in-memory lists and restores the default
        /// view, entering it fetches starred items. The action bar icon is then picked from
        /// IsStarView as it stands after the switch.
        /// </summary>
        private async void FavoritesButton_Tapped(object sender, EventArgs e)
        {
            if (ViewModel.IsStarView)
            {
                ViewModel.Folders = SortListByGVI(ViewModel.Folders);
                ViewModel.Files = SortListByGVI(ViewModel.Files);
                SetupDefaultView();
            }
            else
            {
                await SetupStarView();
            }

            UpdateVaultNavigationPageListView();
            ActionBar.ActionItem1ResourceId = ViewModel.IsStarView
                ? "icons-fontawesome-gray-favorite-active.svg"
                : "icons-fontawesome-gray-favorite.svg";
        }
        private async void SortButton_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                // The popover gets the current paging and sort settings; the Disappearing handler
                // reads its result back when it closes.
                var sortByPopover = new VaultSortByPopover(ViewModel.VaultItemsPageParam);
                sortByPopover.Disappearing += VaultSortPopover_Disappearing;
                await ShowPopupPageAsync(sortByPopover);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Changes take effect only when the popover reports UpdateSorting; its parameter object
        /// then replaces the view model's, and the list and the sort label are refreshed.
        /// </summary>
        private void VaultSortPopover_Disappearing(object sender, EventArgs e)
        {
            var popoverPage = sender as VaultSortByPopover;

            if (popoverPage.UpdateSorting)
            {
                ViewModel.VaultItemsPageParam = popoverPage._getVaultItemsParam;
                UpdateListViewSortingAsync(sender, 0);

                UpdateSortingLabelAndIcon();
            }
        }

        /// <summary>
        /// Opens the trash root page from a normal view; inside trash the same button removes this
        /// page and returns to the previous one.
        /// </summary>
        private async void TrashButton_Tapped(object sender, EventArgs e)
        {
            if (!ViewModel.IsTrashView)
            {
                await OpenTrashViewRootPageAsync(sender, 0);
            }
            else
            {
                RemovePage();
            }
        }

        /// <summary>
        /// Acts only in trash view, and only after the user confirms and internet access is
        /// available. The loading dialog is hidden on both the failure and success paths. A failed
        /// request returns without a message, and a successful one shows a toast for 3000 ms and
        /// then refreshes the list.
        /// </summary>
        private async void DeleteAllButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.IsTrashView)
                {
                    var confirmDeleteAll = await UserDialogs.Instance.ConfirmAsync(
                    AppResources.VaultTrashDeleteAllPromptText,
                    AppResources.VaultTrashDeleteAllPromptTitle,
                    AppResources.VaultTrashDeleteAllPromptButton);

                    if (!confirmDeleteAll)
                    {
                        return;
                    }

                    var connectivity = DependencyService.Get<IConnectivity>();

                    if (connectivity.HasInternetAccess())
                    {
                        var dlgLoading = UserDialogs.Instance.Loading("");

                        var request = await _vaultApiService.DeleteAllTrashAsync();
                        if (!request.Success)
                        {
                            dlgLoading?.Hide();
                            return;
                        }

                        dlgLoading?.Hide();
                        await ToastBar.ShowAsync(AppResources.VaultTrashDeleteAllToast, 3000, false);

                        RefreshPageListView();
                    }
                    else
                    {
                        await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                        return;
                    }
                }
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void VaultItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var vaultItem = e.SelectedItem as VaultItem;

                // Clearing the selection lets the same row be tapped again. This raises
                // ItemSelected once more with a null item, which the null check below ends at
                // once.
                VaultItemsListView.SelectedItem = null;
                if (vaultItem == null)
                {
                    return;
                }

                // Files open a details page that may ask for a refresh when it closes. Trashed
                // folders open a folder details page that always refreshes this list on close.
                // Other folders are opened as a nested VaultPage.
                if (!vaultItem.IsFolder)
                {
                    var detailsPage = new VaultItemDetailsPage(vaultItem);
                    detailsPage.Disappearing += VaultItemDetailsPage_Disappearing;
                    await PushSubPageAsync(detailsPage);
                }
                else if (ViewModel.IsTrashView && vaultItem.IsFolder)
                {
                    var folderDetailsPage = new VaultFolderDetailsPage(vaultItem);
                    folderDetailsPage.Disappearing += (s, args) => RefreshPageListView();
                    await PushSubPageAsync(folderDetailsPage);
                }
                else if (vaultItem.IsFolder)
                {
                    await NavigateToVaultFolder(vaultItem);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The child page copies this page's paging and sort settings and gets the folder's ItemID
        /// as its parent, so it lists that folder in the same order. This page is passed to it as
        /// its parent page.
        /// </summary>
        private async Task NavigateToVaultFolder(VaultItem vaultItem)
        {
            var vaultItemsParam = new VaultItemsParam()
            {
                ParentItemID = vaultItem.ItemID,
                PageNumber = ViewModel.VaultItemsPageParam.PageNumber,
                PageSize = ViewModel.VaultItemsPageParam.PageSize,
                SortColumn = ViewModel.VaultItemsPageParam.SortColumn,
                SortDirection = ViewModel.VaultItemsPageParam.SortDirection
            };

            var nextFolderPage = new VaultPage(this, vaultItemsParam, vaultItem);
            nextFolderPage.Disappearing += NextFolderPage_Disappearing;
            await PushPageAsync(nextFolderPage, false, true);
        }

        /// <summary>
        /// Refreshes when the closed child page asks for it. RefreshParent is then set to true only
        /// when this page shows the root (CurrentFolder null); inside a folder it is set to false,
        /// so the refresh request stops at this page.
        /// </summary>
        private void NextFolderPage_Disappearing(object sender, EventArgs e)
        {
            if ((sender as VaultPage).RefreshParent)
            {
                RefreshPageListView();

                RefreshParent = ViewModel.CurrentFolder == null ? true : false;
            }
        }

        /// <summary>
        /// Same handling as for a closed folder page, applied to a closed file details page.
        /// </summary>
        private void VaultItemDetailsPage_Disappearing(object sender, EventArgs e)
        {
            if ((sender as VaultItemDetailsPage).RefreshParent)
            {
                RefreshPageListView();

                RefreshParent = ViewModel.CurrentFolder == null ? true : false;
            }
        }

        /// <summary>
        /// The refresh spinner is cleared right away; ResetViewModelData is called without waiting
        /// for any reload it starts.
        /// </summary>
        private void VaultItemsListView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                ResetViewModelData();
                VaultItemsListView.IsRefreshing = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Runs the page load on the main thread, since it changes view model lists and the list
        /// view.
        /// </summary>
        private void VaultItemsListView_LoadMoreCommand(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VaultItemsListView_LoadNextPage();
            });
        }

        /// <summary>
        /// Only the default folder listing is paged; search, trash and star lists are loaded whole.
        /// Nothing is fetched once CanLoadMore is false.
        /// </summary>
        private async Task VaultItemsListView_LoadNextPage()
        {
            if (ViewModel.IsSearchView || ViewModel.IsTrashView || ViewModel.IsStarView)
            {
                return;
            }

            if (ViewModel.CanLoadMore)
            {
                await FetchVaultItemsAsync(loadNextPage: true);
            }
        }
        /// <summary>
        /// Builds "X of Y storage remaining" from the quota's maximum and used bytes. The label is
        /// left unchanged until QuotaInfo has been loaded.
        /// </summary>
        private void UpdateVaultStorageRemaining()
        {
            if (ViewModel.QuotaInfo != null)
            {
                lblSpaceRemaining.Text = $"{ALRITRA.Core.Helpers.SizeHelper.GetNotRoundedSizeSuffix(ViewModel.QuotaInfo.QuotaMaxBytes, ViewModel.QuotaInfo.QuotaBytesUsed)} of {ALRITRA.Core.Helpers.SizeHelper.GetSizeSuffix(ViewModel.QuotaInfo.QuotaMaxBytes)} storage remaining";
            }
        }

        /// <summary>
        /// Picks the list to show by mode, in the order search, trash, star and default, toggles
        /// the matching empty or list view, and binds a new ObservableCollection each time. The
        /// work is queued on the main thread, so the try block covers only the queuing call and not
        /// the code inside the lambda.
        /// </summary>
        private void UpdateVaultNavigationPageListView()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var dataList = new List<VaultItem>();
                    if (ViewModel.IsSearchView)
                    {
                        dataList.AddRange(ViewModel.SearchResults);
                        ShowSearchView(dataList.Count == 0 ? true : false);
                    }
                    else if (ViewModel.IsTrashView)
                    {
                        // In trash view with star mode also set, only starred trashed items are
                        // listed.
                        dataList.AddRange(!ViewModel.IsStarView ? ViewModel.Files : ViewModel.Files.Where(x => x.IsStarred));
                        EmptyTrashButton.IsEnabled = dataList.Count > 0;
                        if (dataList.Count == 0)
                        {
                            ShowEmptyListView();
                        }
                        else
                        {
                            ShowListView();
                        }
                    }
                    else if (ViewModel.IsStarView)
                    {
                        dataList.AddRange(ViewModel.Starred);
                        if (dataList.Count == 0)
                        {
                            // An empty starred list uses the search view's empty state.
                            ShowSearchView(true);
                        }
                        else
                        {
                            ShowListView();
                        }
                    }
                    else
                    {
                        dataList.AddRange(ViewModel.Folders);
                        dataList.AddRange(ViewModel.Files);
                        if (dataList.Count == 0)
                        {
                            // The flag tells the empty view whether this page is inside a folder
                            // or at the root.
                            ShowEmptyListView(ViewModel.CurrentFolder != null);
                        }
                        else
                        {
                            ShowListView();
                        }

                        // The load-more handler is attached only once a full page of 25 files is
                        // loaded, matching the default page size. The flag stops it from being
                        // attached twice, which would fetch two pages for each trigger.
                        if (ViewModel.Files.Count >= 25 
                            && !ViewModel.LoadMoreEventAttached)
                        {
                            VaultItemsListView.LoadMoreCommand += VaultItemsListView_LoadMoreCommand;
                            ViewModel.LoadMoreEventAttached = true;
                        }
                    }
                    var observableData = new ObservableCollection<VaultItem>(dataList);
                    VaultItemsListView.ItemsSource = observableData;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PauseTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            App.VaultUploadManager.PauseQueue();
            SetUploadLayoutPaused(true);
        }

        private async void ResumeTapGestureRecognizer_TappedAsync(object sender, EventArgs e)
        {
            await App.VaultUploadManager.ResumeQueue();
            SetUploadLayoutPaused(false);
        }

        /// <summary>
        /// Swaps the icon and its click handler between the pause and resume states. The handler
        /// for the other state is detached before this state's one is attached, so one tap does not
        /// both pause and resume.
        /// </summary>
        private void SetUploadLayoutPaused(bool isPaused)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (isPaused)
                {
                    UploadStatusLabel.Text = AppResources.VaultFileUploadsPaused;
                    UploadStatusIcon.ResourceId = "icons-vault-resume-upload.svg";
                    UploadStatusIcon.WidthRequest = 22;
                    UploadStatusIcon.HeightRequest = 22;
                    UploadStatusIcon.SVGIconClickedEvent -= PauseTapGestureRecognizer_Tapped;
                    UploadStatusIcon.SVGIconClickedEvent += ResumeTapGestureRecognizer_TappedAsync;
                }
                else
                {
                    var tempLocalFiles = FetchTempLocalFiles();
                    UploadStatusLabel.Text = $"{AppResources.VaultFileUploadStatusText}{tempLocalFiles.Count.ToString()} of {App.VaultUploadManager.TempLocalFiles.Count.ToString()}";
                    UploadStatusIcon.ResourceId = "icons-vault-pause-upload.svg";
                    UploadStatusIcon.WidthRequest = 22;
                    UploadStatusIcon.HeightRequest = 22;
                    UploadStatusIcon.SVGIconClickedEvent -= ResumeTapGestureRecognizer_TappedAsync;
                    UploadStatusIcon.SVGIconClickedEvent += PauseTapGestureRecognizer_Tapped;
                }
            });
        }
        /// <summary>
        /// With loadNextPage, the page number is raised before the request is built, e.g. from 1 to
        /// 2. Page one replaces ViewModel.Files and later pages are appended, and the whole list is
        /// then re-sorted with SortListByGVI.
        /// </summary>
        private async Task<bool> FetchVaultItemsAsync(bool loadNextPage = false)
        {
            try
            {
                if (loadNextPage)
                {
                    ViewModel.VaultItemsPageParam.PageNumber = ViewModel.VaultItemsPageParam.PageNumber + 1;
                }

                var getFileItemsParams = BuildGetVaultItemsRequest(ViewModel.VaultItemsPageParam);
                var getFileItemsResult = await _vaultApiService.GetFileItemsAsync(getFileItemsParams);
                var success = getFileItemsResult.Success;

                if (!success)
                {
                    return success;
                }

                if (loadNextPage)
                {
                    if (ViewModel.CanLoadMore)
                    {
                        // An empty next page ends paging: CanLoadMore turns false and the
                        // load-more handler is detached. Its flag is cleared so a later reset can
                        // attach it again. Files is left unchanged.
                        if (getFileItemsResult.Value.Count == 0)
                        {
                            ViewModel.CanLoadMore = false;
                            VaultItemsListView.LoadMoreCommand -= VaultItemsListView_LoadMoreCommand;
                            ViewModel.LoadMoreEventAttached = false;
                            return success;
                        }

                        ViewModel.Files.AddRange(getFileItemsResult.Value.ToList());
                    }
                }
                else
                {
                    ViewModel.Files = getFileItemsResult.Value.ToList();
                }

                ViewModel.Files = SortListByGVI(ViewModel.Files);

                return success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Folders are not paged: each call replaces the whole list with the non-trashed subfolders
        /// of ParentItemID (null at the root), ordered by name and then passed through
        /// SortListByGVI.
        /// </summary>
        private async Task<bool> FetchFoldersAsync()
        {
            try
            {
                var getFoldersResult = await _vaultApiService.GetSubfoldersAsync(ViewModel.VaultItemsPageParam.ParentItemID);
                var success = getFoldersResult.Success;

                if (!success)
                {
                    return success;
                }

                ViewModel.Folders = getFoldersResult.Value.Where(x => !x.IsTrashed).OrderBy(x => x.Name).ToList();

                ViewModel.Folders = SortListByGVI(ViewModel.Folders);

                return success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Starred items are requested with the same paging and sort settings as files, trashed
        /// ones are dropped, and the result replaces ViewModel.Starred.
        /// </summary>
        private async Task<bool> FetchStarredItemsAsync()
        {
            try
            {
                var getFileItemsParams = BuildGetVaultItemsRequest(ViewModel.VaultItemsPageParam);
                var getFileItemsResult = await _vaultApiService.GetStarredItemsAsync(getFileItemsParams);
                var success = getFileItemsResult.Success;

                if (!success)
                {
                    return success;
                }

                ViewModel.Starred = getFileItemsResult.Value.Where(x => !x.IsTrashed).ToList();
                ViewModel.Starred = SortListByGVI(ViewModel.Starred);

                return success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private async Task<bool> FetchTrashedVaultItemsAsync()
        {
            try
            {
                var getTrashItemsResult = await _vaultApiService.GetTrashedVaultItemsAsync();
                var success = getTrashItemsResult.Success;

                if (!success)
                {
                    return success;
                }

                // Ordering descending on IsFolder puts folders ahead of files. Trash view reuses
                // ViewModel.Files, so this replaces the folder's file list.
                var folderAndFiles = getTrashItemsResult.Value.OrderByDescending(x => x.IsFolder).ToList();
                ViewModel.Files = new List<VaultItem>(folderAndFiles);

                ViewModel.Files = SortListByGVI(ViewModel.Files);
                return success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The search is scoped to trash when IsTrashView is set. A failed request shows an alert,
        /// unlike the other fetch methods, and results are listed with folders first.
        /// </summary>
        private async Task<bool> FetchSearchVaultItemsAsync(string searchTerm)
        {
            try
            {
                var getSearchItemsResult = await _vaultApiService.GetSearchVaultItemsAsync(searchTerm, ViewModel.IsTrashView);
                var success = getSearchItemsResult.Success;

                if (!success)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                    return success;
                }

                var folderAndFiles = getSearchItemsResult.Value.OrderByDescending(x => x.IsFolder).ToList();
                ViewModel.SearchResults = new List<VaultItem>(folderAndFiles);

                ViewModel.SearchResults = SortListByGVI(ViewModel.SearchResults);
                return success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Sort column and direction enums are sent as their names through ToString.
        /// </summary>
        private ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam BuildGetVaultItemsRequest(VaultItemsParam vaultItemsParam)
        {
            return new ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam()
            {
                PageNumber = vaultItemsParam.PageNumber,
                ParentItemID = vaultItemsParam.ParentItemID,
                PageSize = vaultItemsParam.PageSize,
                SortColumn = vaultItemsParam.SortColumn.ToString(),
                SortDirection = vaultItemsParam.SortDirection.ToString()
            };
        }

        /// <summary>
        /// Defaults: the root folder (null parent), page one, 25 items per page, newest created
        /// first.
        /// </summary>
        public VaultItemsParam DefaultGetVaultItemsParam()
        {
            return new VaultItemsParam()
            {
                ParentItemID = null,
                PageNumber = 1,
                PageSize = 25,
                SortColumn = SortColumnEnum.CreatedDate,
                SortDirection = SortDirectionEnum.DESC
            };
        }

        private void RemoveSearchFiltering()
        {
            ViewModel.IsSearchView = false;
        }

        /// <summary>
        /// Null or empty search terms are ignored; clearing a search goes through
        /// ActionBar_OnSeachClear instead.
        /// </summary>
        private async void ActionBar_OnSearchComplete(string searchTerm)
        {
            if (!string.IsNullOrEmpty(searchTerm))
            {
                ViewModel.SearchTerm = searchTerm;
                await SetupSearchView();
            }
        }

        /// <summary>
        /// Leaves search mode and redisplays the lists already held, with no new fetch.
        /// </summary>
        private void ActionBar_OnSeachClear()
        {
            ViewModel.SearchTerm = string.Empty;
            ViewModel.IsSearchView = false;
            UpdateVaultNavigationPageListView();
        }

        /// <summary>
        /// After a successful upload, the background task blocks its thread for 5 seconds before it
        /// fetches quota again and records the upload. The storage label is then updated on the
        /// main thread. A failed upload changes nothing.
        /// </summary>
        public async Task OnUploadComplete(object sender, bool success)
        {
            try
            {
                if (success)
                {
                    await BackgroundTaskHelper.TryRunAsync(
                    async () =>
                    {
                        System.Threading.Thread.Sleep(5000);

                        await GetVaultAccountQuotaInfoAsync();
                        _eventTrackingService.TrackItemUploaded();

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdateVaultStorageRemaining();
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Returns the queued uploads whose ParentItemID string equals this folder's ID, e.g. "42"
        /// for folder 42, or is empty at the root. Any exception is reported and returns an empty
        /// list, so callers treat it as no pending uploads.
        /// </summary>
        private List<TPTempVaultUpload> FetchTempLocalFiles()
        {
            try
            {
                var tempLocalFiles = App.VaultUploadManager.TempLocalFiles;

                if (ViewModel.VaultItemsPageParam.ParentItemID != null)
                {
                    tempLocalFiles = tempLocalFiles.Where(x => x.ParentItemID == ViewModel.VaultItemsPageParam.ParentItemID.Value.ToString()).ToList();
                }
                else
                {
                    tempLocalFiles = tempLocalFiles.Where(x => x.ParentItemID == string.Empty).ToList();
                }

                return tempLocalFiles;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new List<TPTempVaultUpload>();
            }
        }

        /// <summary>
        /// Public entry point for the upload manager; exceptions from the layout update are
        /// reported instead of reaching the caller.
        /// </summary>
        public async Task UpdateUploadListViewAsync(object sender, bool refreshOnEmpty)
        {
            try
            {
                await UpdateUploadLayoutAsync(refreshOnEmpty);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ToggleUploadStatusGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Called after files change: sets RefreshParent so the parent page reloads when this one
        /// closes, restarts paging at page one, reloads only files and redisplays. sender and param
        /// are not read.
        /// </summary>
        public async Task UpdateVaultItemListAsync(object sender, int param)
        {
            try
            {
                RefreshParent = true;
                ViewModel.VaultItemsPageParam.PageNumber = 1;
                ViewModel.CanLoadMore = true;
                await FetchVaultItemsAsync();
                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reloads only folders, without touching paging, and marks the parent page for refresh.
        /// </summary>
        public async Task UpdateFolderListAsync(object sender, int param)
        {
            try
            {
                RefreshParent = true;
                await FetchFoldersAsync();
                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
