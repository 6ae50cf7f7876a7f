/*
 * A popup that lets the user browse vault folders, search, filter to starred items and pick one
 * file to attach. A stack of opened folders, seeded with a root sentinel, drives the header, the
 * back button and the ParentItemID sent with each fetch. Results are cached in four lists:
 * folders, files, starred and search results. UpdateListView shows whichever list matches the
 * current mode flags. Picking a non-folder item raises OnPassAttachments with that item and closes
 * the popup, while picking a folder pushes it and reloads.
 */
namespace JaltaRix.Rebrand.Pages.Vault;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Classes;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Pages;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.DTOs.Vault.Requests;
using ALRITRA.Core.Models.Vault;
using JaltaRix.Rebrand.ViewModels.Features.Vault;
using resources = JaltaRix.Resx;

public partial class VaultAttachmentsPopover : BaseBCPopupPage
{
    /// <summary>
    /// The mode flags choose which cached lists UpdateListView shows: search wins over starred, and
    /// starred wins over the default folders-plus-files view. _canLoadMore gates paging of file
    /// items.
    /// </summary>
    bool _isSearchView, _isStarView, _canLoadMore = true, _loadMoreEventAttached;
    string _searchTerm;
    VaultItemsParam _vaultItemsPageParam;
    List<VaultItem> _vaultItems = new();
    /// <summary>
    /// Holds the chain of opened folders with _rootVaultItem always at the bottom. IsAtRoot and the
    /// back button compare the top entry with that sentinel.
    /// </summary>
    Stack<VaultItem> _parentItemIdStack = new();
    /// <summary>
    /// Sentinel for the vault root with ItemID 0; it is never sent as a ParentItemID, because
    /// reaching the root sets that parameter to null instead.
    /// </summary>
    VaultItem _rootVaultItem = new VaultItem { ItemID = 0 };
    List<VaultItem> _folders = new(), _starred = new(), _searchResults = new();
    List<string> _allowedFileTypes = new();

    readonly VaultApiService _vaultApiService;

    public VaultAttachmentsPopover()
    {
        InitializeComponent();
        _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
        // The root must be pushed before any load, because IsAtRoot and BackButton_Clicked peek
        // the stack and would fail on an empty one.
        _parentItemIdStack.Push(_rootVaultItem);
        _vaultItemsPageParam = DefaultGetVaultItemsParam();
        InitPage();
    }

    /// <summary>
    /// Fire-and-forget from the constructor; failures are reported rather than thrown. Vault data
    /// loads before the allowed extensions are fetched.
    /// </summary>
    private async void InitPage()
    {
        try
        {
            await LoadVaultData();
            await FetchAllowedAttachmentExtensions();
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
        }
    }

    async Task LoadVaultData()
    {
        try
        {
            // The loading layout stays up until ShowItemListview, reached through UpdateListView,
            // hides it.
            SetFolderListLoading(true);
            UpdateSortingLabelAndIcon();
            // Search mode fetches only search results; otherwise folders and then files are
            // fetched for the current ParentItemID.
            if (_isSearchView)
            {
                await FetchSearchVaultItemsAsync(_searchTerm);
            }
            else
            {
                await FetchFoldersAsync();
                await FetchFileItemsAsync();
            }

            UpdateListView();
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
        }
    }

    public event EventHandler OnPassAttachments;

    void SetFolderListLoading(bool isLoading)
    {
        VaultItemsListLayout.IsVisible = !isLoading;
        VaultItemsListLoadingLayout.IsVisible = isLoading;
    }

    /// <summary>
    /// Chooses among three empty states. An empty folder and an empty root each get their own view,
    /// but only in default mode. An empty search or starred result shows the search-empty layout,
    /// with a prefix chosen by mode and the keyword shown only for searches.
    /// </summary>
    void ShowItemListview(bool isEmpty)
    {
        SetFolderListLoading(false);
        var isRoot = IsAtRoot();
        VaultItemsListLayout.IsVisible = !isEmpty;
        
        VaultItemsView.IsVisible = !isEmpty;
        VaultItemsEmptyList.IsVisible = !isRoot && isEmpty && !_isSearchView && !_isStarView;
        NoFilesView.IsVisible = isRoot && isEmpty && !_isSearchView && !_isStarView;

        VaultItemsEmptySearchLayout.IsVisible = isEmpty && (_isSearchView || _isStarView);
        LabelSearchKeywordPrefix.Text = _isStarView ? resources.AppResources.VaultEmptyStarViewResults : resources.AppResources.VaultEmptySearchResults;
        LabelSearchKeyword.Text = isEmpty && _isSearchView ? _searchTerm : string.Empty;
    }

    /// <summary>
    /// At the root the header icon is a close glyph, matching BackButton_Clicked, which closes the
    /// popup there.
    /// </summary>
    void SetupRootView()
    {
        FolderHeaderLayout.IsVisible = false;
        PageHeader.IconControl.ResourceId = "bc-icons-fa-close-gray.svg";
        PageHeader.IconControl.WidthRequest = 14;
        PageHeader.IconControl.HeightRequest = 14;
    }

    /// <summary>
    /// Inside a folder the header icon becomes a back arrow, and the folder's name, description and
    /// creation date and time are shown using the current culture's short patterns.
    /// </summary>
    void SetupFolderView(VaultItem vaultItem)
    {
        PageHeader.IconControl.ResourceId = "arrow-left-purple.svg";
        PageHeader.IconControl.WidthRequest = 21;
        PageHeader.IconControl.HeightRequest = 13;

        FolderHeaderLayout.IsVisible = true;
        LabelFolderName.Text = vaultItem.Name;
        LabelFolderDescription.Text = vaultItem.Description;
        LabelFolderCreatedDate.Text = $"Created on {vaultItem.CreatedDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "")} at {vaultItem.CreatedDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern ?? "")}";
    }

    void SetupDefaultView()
    {
        _isStarView = false;
        _isSearchView = false;
        UpdateListView();
    }

    /// <summary>
    /// Search mode clears starred mode so that UpdateListView picks _searchResults.
    /// </summary>
    async Task SetupSearchView()
    {
        _isStarView = false;
        _isSearchView = true;
        await LoadVaultData();
        UpdateListView();
    }

    async Task<bool> SetupStarView()
    {
        _isStarView = true;
        _isSearchView = false;
        return await FetchStarredItemsAsync();
    }

    /// <summary>
    /// Sort columns other than Name, CreatedDate and FileSize leave the text empty, which hides the
    /// sort-by row.
    /// </summary>
    private void UpdateSortingLabelAndIcon()
    {
        string sortingText = string.Empty;
        var isAscending = _vaultItemsPageParam.SortDirection == SortDirectionEnum.ASC;
        ActionBar.ActionItem3ResourceId = isAscending ? "sorting-ascending-purple.svg" : "sorting-descending-purple.svg";

        switch (_vaultItemsPageParam.SortColumn)
        {
            case SortColumnEnum.Name:
                sortingText = isAscending ? resources.AppResources.VaultSortByPopoverNameAsc : resources.AppResources.VaultSortByPopoverNameDesc;
                break;

            case SortColumnEnum.CreatedDate:
                sortingText = isAscending ? resources.AppResources.VaultSortByPopoverOldest : resources.AppResources.VaultSortByPopoverNewest;
                break;

            case SortColumnEnum.FileSize:
                sortingText = isAscending ? resources.AppResources.VaultSortByPopoverFileSizeAscending : resources.AppResources.VaultSortByPopoverFileSizeDescending;
                break;
        }

        SortByLayout.IsVisible = !string.IsNullOrEmpty(sortingText);
        lblSortingText.Text = sortingText;
    }

    /// <summary>
    /// Toggles starred mode. Leaving it re-sorts the cached folders and files locally with the
    /// current sort settings before showing them again, and entering it fetches starred items. The
    /// action-bar icon then reflects the new state.
    /// </summary>
    private async void FavoritesButton_Tapped(object sender, EventArgs e)
    {
        if (_isStarView)
        {
            _folders = SortListByGVI(_folders);
            _vaultItems = SortListByGVI(_vaultItems);
            SetupDefaultView();
        }
        else
        {
            await SetupStarView();
        }

        UpdateListView();
        ActionBar.ActionItem2ResourceId = _isStarView ? "icons-fontawesome-gray-favorite-active.svg" : "icons-fontawesome-gray-favorite.svg";
    }

    private async void SortButton_TappedAsync(object sender, EventArgs e)
    {
        try
        {
            VaultSortByPopover vaultSortPopover = new VaultSortByPopover(_vaultItemsPageParam);
            vaultSortPopover.Disappearing += VaultSortPopover_Disappearing;
            await ShowPopupPageAsync(vaultSortPopover, true);
        }
        catch (Exception ex)
        {
            RaygunHelper.SendInBackground(ex);
        }
    }

    /// <summary>
    /// Only adopts the popover's parameters when it reports UpdateSorting, so dismissing it without
    /// a choice keeps the current order.
    /// </summary>
    private async void VaultSortPopover_Disappearing(object sender, EventArgs e)
    {
        VaultSortByPopover vaultSortByPopover = sender as VaultSortByPopover;
        if (vaultSortByPopover.UpdateSorting)
        {
            _vaultItemsPageParam = vaultSortByPopover._getVaultItemsParam;
            await UpdateListViewSortingAsync(sender, 0);
            UpdateSortingLabelAndIcon();
        }
    }

    /// <summary>
    /// Clears starred mode first, then moves up one level or closes the popup when already at the
    /// root.
    /// </summary>
    private async void BackButton_Clicked()
    {
        try
        {
            _isStarView = false;
            if (_parentItemIdStack.Peek() != _rootVaultItem)
            {
                // A count of two means only the root and one folder are on the stack. Popping
                // returns to the root, where ParentItemID is null and the root header is shown.
                if (_parentItemIdStack.Count == 2)
                {
                    _parentItemIdStack.Pop();
                    _vaultItemsPageParam.ParentItemID = default(int?);
                    SetupRootView();
                }
                else
                {
                    // Deeper levels pop to the previous folder and reuse its ItemID and header
                    // details.
                    _parentItemIdStack.Pop();
                    var prevVaultItem = _parentItemIdStack.Peek();
                    _vaultItemsPageParam.ParentItemID = prevVaultItem.ItemID;
                    SetupFolderView(prevVaultItem);
                }

                await LoadVaultData();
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

    async void VaultItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        var vaultItem = e.SelectedItem as VaultItem;
        // Trashed items and items under a trashed parent are ignored, as is a null selection.
        if (vaultItem == null || vaultItem.IsTrashed || vaultItem.IsSubTrashed)
        {
            return;
        }

        // Opening a folder leaves starred mode and any search, then loads that folder's contents.
        // The push happens before the search is cleared, so the reload triggered by that clear
        // already uses the new ParentItemID.
        if (vaultItem.IsFolder)
        {
            _isStarView = false;
            _parentItemIdStack.Push(vaultItem);
            _vaultItemsPageParam.ParentItemID = vaultItem.ItemID;
            ActionBar_OnSeachClear();
            ActionBar.ClearSearchEntryText();
            SetupFolderView(vaultItem);
            await LoadVaultData();
        }
        else
        {
            OnPassAttachments?.Invoke(this, new JaltaRix.Pages.VaultItemPickedEventArgs(vaultItem));
            await ClosePopup();
        }
    }

    async void ActionBar_OnSearchComplete(string searchTerm)
    {
        // An empty term does nothing; clearing is handled by ActionBar_OnSeachClear.
        if (!string.IsNullOrEmpty(searchTerm))
        {
            _searchTerm = searchTerm;
            await SetupSearchView();
        }
    }

    async void ActionBar_OnSeachClear()
    {
        _searchTerm = string.Empty;
        _isSearchView = false;
        await LoadVaultData();
    }

    async void VaultItemsListView_Refreshing(object sender, EventArgs e)
    {
        try
        {
            await LoadVaultData();
            // The pull-to-refresh spinner is reset only after the reload finishes. LoadVaultData
            // catches its own exceptions, so this line still runs when a fetch fails.
            VaultItemsListView.IsRefreshing = false;
        }
        catch (Exception ex)
        {
            RaygunHelper.SendInBackground(ex);
        }
    }

    void VaultItemsListView_LoadMoreCommand(object sender, EventArgs e)
    {
        // The list raises this on its own schedule, so the fetch is marshalled to the main thread,
        // where it can update UI-bound state.
        Device.BeginInvokeOnMainThread(async () =>
        {
            await VaultItemsListView_LoadNextPage();
        });
    }

    /// <summary>
    /// Paging applies only to the default view's file items. Search and starred results are not
    /// paged here, and nothing is fetched once _canLoadMore is false.
    /// </summary>
    async Task VaultItemsListView_LoadNextPage()
    {
        if (_isSearchView || _isStarView)
        {
            return;
        }

        if (_canLoadMore)
        {
            await FetchFileItemsAsync(true);
        }
    }

    void UpdateListView()
    {
        try
        {
            // A fresh list is built on each call, so the cached lists are never handed to the view
            // directly; folders always precede files in the default view.
            var vaultItems = new List<VaultItem>();

            if (_isSearchView)
            {
                vaultItems.AddRange(_searchResults);
            }
            else if (_isStarView)
            {
                vaultItems.AddRange(_starred);
            }
            else
            {
                vaultItems.AddRange(_folders);
                vaultItems.AddRange(_vaultItems);
            }

            ShowItemListview(vaultItems.Count == 0);

            var itemSource = new ObservableCollection<VaultItem>(vaultItems);
            VaultItemsListView.ItemsSource = itemSource;
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
        }
    }

    /// <summary>
    /// Search results, starred items, or a fully loaded default view are re-sorted in memory.
    /// Otherwise folders are sorted locally and files are fetched again from page 1, so the server
    /// applies the new order to paged data.
    /// </summary>
    public async Task UpdateListViewSortingAsync(object sender, int param)
    {
        try
        {
            if (_isSearchView || _isStarView || !_canLoadMore)
            {
                if (_isSearchView)
                {
                    _searchResults = SortListByGVI(_searchResults);
                }
                else if (_isStarView)
                {
                    _starred = SortListByGVI(_starred);
                }
                else
                {
                    _folders = SortListByGVI(_folders);
                    _vaultItems = SortListByGVI(_vaultItems);
                }

                UpdateListView();
            }
            else
            {
                if (_canLoadMore)
                {
                    _folders = SortListByGVI(_folders);
                    _vaultItemsPageParam.PageNumber = 1;
                    await FetchFileItemsAsync();
                }
            }
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
        }
    }

    /// <summary>
    /// The second OrderByDescending on IsFolder is applied to an already ordered sequence; because
    /// LINQ ordering is stable, folders move to the front while keeping the earlier order. For
    /// example, name ascending on [file b, folder z, file a, folder c] gives [folder c, folder z,
    /// file a, file b]. If no column and direction pair matches, the same list instance is returned
    /// unsorted.
    /// </summary>
    public List<VaultItem> SortListByGVI(List<VaultItem> listToSort)
    {
        if (_vaultItemsPageParam.SortColumn == SortColumnEnum.Name && _vaultItemsPageParam.SortDirection == SortDirectionEnum.ASC)
        {
            listToSort = listToSort.OrderBy(x => x.Name).OrderByDescending(x => x.IsFolder).ToList();
        }
        else if (_vaultItemsPageParam.SortColumn == SortColumnEnum.Name && _vaultItemsPageParam.SortDirection == SortDirectionEnum.DESC)
        {
            listToSort = listToSort.OrderByDescending(x => x.Name).OrderByDescending(x => x.IsFolder).ToList();
        }

        if (_vaultItemsPageParam.SortColumn == SortColumnEnum.CreatedDate && _vaultItemsPageParam.SortDirection == SortDirectionEnum.ASC)
        {
            listToSort = listToSort.OrderBy(x => x.CreatedDate).OrderByDescending(x => x.IsFolder).ToList();
        }
        else if (_vaultItemsPageParam.SortColumn == SortColumnEnum.CreatedDate && _vaultItemsPageParam.SortDirection == SortDirectionEnum.DESC)
        {
            listToSort = listToSort.OrderByDescending(x => x.CreatedDate).OrderByDescending(x => x.IsFolder).ToList();
        }

        if (_vaultItemsPageParam.SortColumn == SortColumnEnum.FileSize && _vaultItemsPageParam.SortDirection == SortDirectionEnum.ASC)
        {
            listToSort = listToSort.OrderBy(x => x.FileSize).OrderByDescending(x => x.IsFolder).ToList();
        }
        else if (_vaultItemsPageParam.SortColumn == SortColumnEnum.FileSize && _vaultItemsPageParam.SortDirection == SortDirectionEnum.DESC)
        {
            listToSort = listToSort.OrderByDescending(x => x.FileSize).OrderByDescending(x => x.IsFolder).ToList();
        }

        return listToSort;
    }

    /// <summary>
    /// True only while the top of the folder stack is the root sentinel.
    /// </summary>
    bool IsAtRoot()
    {
        return _parentItemIdStack.Peek() == _rootVaultItem;
    }
}
