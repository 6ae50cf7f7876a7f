/*
 * A file picker over the vault: it lists folders and files under one parent item, lets the user
 * drill into folders, and raises OnPassAttachments when an allowed file is chosen. State is kept
 * in private lists, and exactly one list is shown at a time, picked by the search and favorites
 * mode flags. The Fetch methods fill those lists from VaultApiService and re-sort them locally
 * with SortListByGVI. UpdateVaultNavigationPageListView then rebuilds the ListView from whichever
 * list is active. Paging and sort settings live in one shared GetVaultItemsParam object, which
 * load-more, refresh, sorting and child pages all read or advance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Models;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.Models.Vault;
using ALRITRA.Core.DTOs.Vault.Requests;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultItemSelectPage : BaseContentPage
    {
        private string _folderName;
        /// <summary>
        /// The two mode flags are set together by the Setup methods, so at most one is true; both
        /// false means the default folder-and-file view.
        /// </summary>
        private bool _isSearchView;
        /// <summary>
        /// Starts true and turns false only when a load-more request returns an empty page; it is
        /// reset to true by pull-to-refresh in the default view.
        /// </summary>
        private bool _canLoadMore = true;
        private bool _isStarView;
        /// <summary>
        /// Guards the LoadMoreCommand subscription so the handler is never attached twice, which
        /// would request two pages per scroll.
        /// </summary>
        private bool _loadMoreEventAttached;
        /// <summary>
        /// Shared paging and sort state: PageNumber is advanced by load-more, and SortColumn and
        /// SortDirection drive both server queries and SortListByGVI.
        /// </summary>
        private GetVaultItemsParam _getVaultItemsParam;

        private readonly VaultApiService _vaultApiService;

        /// <summary>
        /// Folders and file items are held apart so that only _vaultItems is paged; the default
        /// view shows _folders followed by _vaultItems.
        /// </summary>
        private List<VaultItem> _folders = new List<VaultItem>();
        private List<VaultItem> _vaultItems = new List<VaultItem>();
        private List<VaultItem> _starred = new List<VaultItem>();
        private List<VaultItem> _searchResults = new List<VaultItem>();

        /// <summary>
        /// Lower-case extensions as compared against Path.GetExtension output, e.g. ".pdf"; null
        /// means none are known yet, and selecting a file then closes the page.
        /// </summary>
        private List<string> _allowedFileTypes = new List<string>();

        /// <summary>
        /// Raised with a VaultItemPickedEventArgs when a file passes the type and size checks;
        /// child pages chain their subscribers to this one.
        /// </summary>
        public event EventHandler OnPassAttachments;

        /// <summary>
        /// Root picker with no parent item, using the default sort of name ascending and a page
        /// size of 25.
        /// </summary>
        public VaultItemSelectPage() : base(true, false)
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

                InitializeComponent();

                _allowedFileTypes = App.GetMemoryCache<List<string>>("_allowedFileTypes");

                Title = "Select A File";

                _getVaultItemsParam = DefaultGetVaultItemsParam();
                UpdateSortButtonLayout();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Folder picker built when a folder is tapped; the param object is a fresh copy made by
        /// the caller, so changes here do not touch the parent page's paging.
        /// </summary>
        public VaultItemSelectPage(GetVaultItemsParam getVaultItemsParam, string folderName) : base(true, false)
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();

                InitializeComponent();

                _allowedFileTypes = App.GetMemoryCache<List<string>>("_allowedFileTypes");

                _folderName = folderName;
                _getVaultItemsParam = getVaultItemsParam;
                // The copied PageNumber may be past page 1 if the parent had loaded more, so it is
                // reset before the first fetch.
                _getVaultItemsParam.PageNumber = 1;

                ShowOptionalTitles(_folderName, string.Empty, true);
                UpdateSortButtonLayout();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Subscriptions are added on each appearance and removed in OnDisappearing, so when a
        /// child folder page is pushed, only the top page reacts to vault messages. Lists are
        /// fetched only while empty, so returning from a child page keeps the loaded items and
        /// paging, while an empty folder is re-fetched on each appearance.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // get account id
                if (AppSettings.VaultAccountID == 0)
                {
                    // The account id is fetched once and kept in AppSettings; later appearances
                    // skip the call while it is non-zero.
                    AppSettings.VaultAccountID = (await _vaultApiService.GetVaultAccountAsync()).Value;
                }

                // subscribe to vault events
                MessagingCenter.Subscribe<Application, VaultItem>(Application.Current, "UpdateLocalVaultItem", UpdateLocalVaultItem);
                // Each message is subscribed under Application.Current as the subscriber, so the
                // Unsubscribe calls in OnDisappearing remove the handlers registered under that
                // key for these messages.
                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateListViewSorting", async (sender, param) => await UpdateListViewSortingAsync(sender, param));
                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateFolderList", async (sender, param) => await UpdateFolderListAsync(sender, param));
                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateVaultItemList", async (sender, param) => await UpdateVaultItemListAsync(sender, param));
                base.OnAppearing();

                if (_folders.Count == 0)
                {
                    await FetchFoldersAsync();
                }

                if (_vaultItems.Count == 0)
                {
                    await FetchFileItemsAsync();
                }

                // Covers the case where the memory cache returned null in the constructor; a
                // successful fetch refills both the cache and the field.
                if (_allowedFileTypes == null)
                {
                    await FetchAllowedAttachmentExtensions();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Unsubscribing here stops a hidden page (for example, a parent under a pushed
                // child) from re-fetching or re-sorting in the background.
                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateFolderList");
                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateVaultItemList");
                MessagingCenter.Unsubscribe<Application, VaultItem>(Application.Current, "UpdateLocalVaultItem");
                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateListViewSorting");

                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Maps the sort settings onto the sort button; a value not matched by any branch leaves
        /// the previous label or image unchanged.
        /// </summary>
        private void UpdateSortButtonLayout()
        {
            if (_getVaultItemsParam.SortColumn == "Name")
            {
                SortLabel.Text = "Name";
            }

            if (_getVaultItemsParam.SortColumn == "CreatedDate")
            {
                SortLabel.Text = "Date";
            }

            if (_getVaultItemsParam.SortColumn == "FileSize")
            {
                SortLabel.Text = "Size";
            }

            if (_getVaultItemsParam.SortDirection == "ASC")
            {
                SortImage.Source = "v_asc.png";
            }

            if (_getVaultItemsParam.SortDirection == "DESC")
            {
                SortImage.Source = "v_desc.png";
            }
        }

        /// <summary>
        /// The whole title layout is made visible even when both title and subtitle are empty, in
        /// which case only the icon, if requested, shows.
        /// </summary>
        private void ShowOptionalTitles(string title, string subtitle, bool showTitleIcon = false)
        {
            OptionalTitleImage.IsVisible = showTitleIcon;

            if (string.IsNullOrEmpty(title))
            {
                OptionalTitleLabel.IsVisible = false;
            }
            else
            {
                OptionalTitleLabel.Text = title;
                OptionalTitleLabel.IsVisible = true;
            }

            if (string.IsNullOrEmpty(subtitle))
            {
                OptionalSubTitleLabel.IsVisible = false;
            }
            else
            {
                OptionalSubTitleLabel.Text = subtitle;
                OptionalSubTitleLabel.IsVisible = true;
            }

            OptionalTitleLayout.IsVisible = true;
        }

        private void HideOptionalTitles()
        {
            OptionalTitleLayout.IsVisible = false;
        }

        private void HideFilterButtons()
        {
            AllButton.IsVisible = false;
            FavoritesButton.IsVisible = false;
        }

        private void ShowEmptyFolderView(string emptyText)
        {
            VaultItemsListView.IsVisible = false;
            EmptyListViewLabel.IsVisible = true;
            EmptyListViewLabel.Text = emptyText;
        }

        private void ShowListView()
        {
            VaultItemsListView.IsVisible = true;
            EmptyListViewLabel.IsVisible = false;
        }

        /// <summary>
        /// Returns to the unfiltered folder view and clears both mode flags and the search box,
        /// then redraws from the existing _folders and _vaultItems without fetching.
        /// </summary>
        private void SetupDefaultView()
        {
            _isStarView = false;
            _isSearchView = false;

            if (!string.IsNullOrEmpty(_folderName))
            {
                ShowOptionalTitles(_folderName, string.Empty, true);
            }
            else
            {
                HideOptionalTitles();
            }

            RemoveSearchFiltering();

            FilterAllLabel.FontAttributes = FontAttributes.Bold;
            StarFilterImage.Source = "v_heart_outline.png";

            UpdateVaultNavigationPageListView();
        }

        /// <summary>
        /// The search text is sent to the server before the mode's labels change, so the list
        /// redraw at the end shows the new _searchResults; the caller must check that the text is
        /// not blank.
        /// </summary>
        private async Task SetupSearchView()
        {
            _isStarView = false;
            _isSearchView = true;

            await FetchSearchVaultItemsAsync(SearchEntry.Text);

            FilterAllLabel.FontAttributes = FontAttributes.None;
            StarFilterImage.Source = "v_heart_outline.png";

            ShowOptionalTitles("Search Results", string.Empty, false);

            UpdateVaultNavigationPageListView();
        }

        /// <summary>
        /// Favorites are re-fetched on every entry into this mode; the search box is cleared, and
        /// the subtitle shows "Favorites" only when inside a named folder.
        /// </summary>
        private async Task SetupStarView()
        {
            _isStarView = true;
            _isSearchView = false;

            await FetchStarredItemsAsync();

            FilterAllLabel.FontAttributes = FontAttributes.None;
            StarFilterImage.Source = "v_heart.png";

            RemoveSearchFiltering();

            if (string.IsNullOrEmpty(_folderName))
            {
                ShowOptionalTitles("Favorites", string.Empty);
            }
            else
            {
                ShowOptionalTitles(_folderName, "Favorites", true);
            }

            UpdateVaultNavigationPageListView();
        }

        /// <summary>
        /// Both lists are re-sorted first because a sort change made while in search or favorites
        /// mode only re-sorted that mode's list.
        /// </summary>
        private void AllButton_Tapped(object sender, EventArgs e)
        {
            _folders = SortListByGVI(_folders);
            _vaultItems = SortListByGVI(_vaultItems);

            SetupDefaultView();
        }

        private async void CloseButton_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void FavoritesButton_Tapped(object sender, EventArgs e)
        {
            await SetupStarView();
        }

        private async void SortButton_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new SortByPopover(_getVaultItemsParam));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// SelectedItem is cleared at once so the same row can be tapped again; clearing it raises
        /// this handler again with a null item, which returns early. Folders push a child picker,
        /// and files are checked against the allowed types and the 50 MiB limit before being handed
        /// on.
        /// </summary>
        private async void VaultItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var vaultItem = e.SelectedItem as VaultItem;
                VaultItemsListView.SelectedItem = null;

                if (vaultItem == null)
                {
                    return;
                }

                if (vaultItem.IsFolder)
                {
                    // The child inherits page size and sort but gets its own object; its
                    // constructor resets PageNumber to 1.
                    var getVaultItemsParam = new GetVaultItemsParam()
                    {
                        ParentItemID = vaultItem.ItemID,
                        PageNumber = _getVaultItemsParam.PageNumber,
                        PageSize = _getVaultItemsParam.PageSize,
                        SortColumn = _getVaultItemsParam.SortColumn,
                        SortDirection = _getVaultItemsParam.SortDirection,
                    };

                    var vaultItemSelectPage = new VaultItemSelectPage(getVaultItemsParam, vaultItem.Name);
                    // Adds the subscribers this page has at this moment to the child's event, so a
                    // file picked several folders deep reaches the same handlers; if there are
                    // none, nothing is added.
                    vaultItemSelectPage.OnPassAttachments += OnPassAttachments;
                    await Navigation.PushAsync(vaultItemSelectPage);
                }
                else
                {
                    var fileName = Path.GetFileNameWithoutExtension(vaultItem.Name);
                    var fileExtension = Path.GetExtension(vaultItem.Name);

                    // No extension list is known, so no file can be validated, and the page closes
                    // instead.
                    if (_allowedFileTypes == null)
                    {
                        await Navigation.PopAsync();
                        return;
                    }
                    else if (!_allowedFileTypes.Contains(fileExtension.ToLower()))
                    {
                        // The extension is lower-cased before lookup, e.g. "Report.PDF" becomes
                        // ".pdf".
                        UserDialogs.Instance.Alert("This file type cannot be added as an attachment.");
                        return;
                    }
                    else if (vaultItem.FileSize > 52428800L)
                    {
                        // 52428800 bytes is 50 × 1024 × 1024; a file of exactly that size is still
                        // accepted.
                        UserDialogs.Instance.Alert("Attachments can only be up to 50Mb in size.");
                        return;
                    }

                    // Only this page is popped after picking; any parent folder pages remain on
                    // the navigation stack.
                    OnPassAttachments?.Invoke(this, new JaltaRix.Pages.VaultItemPickedEventArgs(vaultItem));
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Refresh re-runs whichever mode is active; in search mode with a blank box nothing is
        /// fetched, but EndRefresh still stops the spinner.
        /// </summary>
        private async void VaultItemsListView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                if (_isSearchView)
                {
                    if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
                    {
                        await SetupSearchView();
                    }
                }
                else if (_isStarView)
                {
                    await SetupStarView();
                }
                else
                {
                    // Paging restarts from page 1 and load-more is re-enabled, because
                    // FetchFileItemsAsync without loadNextPage replaces _vaultItems with the first
                    // page.
                    _getVaultItemsParam.PageNumber = 1;
                    _canLoadMore = true;
                    await FetchFoldersAsync();
                    await FetchFileItemsAsync();
                    SetupDefaultView();
                }

                VaultItemsListView.EndRefresh();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The list view's load-more event is marshalled to the main thread, since the fetch
        /// updates UI elements.
        /// </summary>
        private void VaultItemsListView_LoadMoreCommand(object sender, EventArgs e)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(new Action(async () =>
            {
                await VaultItemsListView_LoadNextPage();
            }));
        }

        /// <summary>
        /// Paging applies only to the default view's file items; search and favorites results come
        /// back whole.
        /// </summary>
        private async Task VaultItemsListView_LoadNextPage()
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

        /// <summary>
        /// Rebuilds ItemsSource from scratch on each call, so every list change (fetch, sort, local
        /// update) must end by calling this.
        /// </summary>
        private void UpdateVaultNavigationPageListView()
        {
            try
            {
                var items = new List<VaultItem>();

                if (_isSearchView)
                {
                    items.AddRange(_searchResults);

                    if (items.Count == 0)
                    {
                        ShowEmptyFolderView("No search results.");
                    }
                    else
                    {
                        ShowListView();
                    }
                }
                else if (_isStarView)
                {
                    items.AddRange(_starred);

                    if (items.Count == 0)
                    {
                        ShowEmptyFolderView("No favorited items in this folder.");
                    }
                    else
                    {
                        ShowListView();
                    }
                }
                else
                {
                    items.AddRange(_folders);
                    items.AddRange(_vaultItems);

                    if (items.Count == 0)
                    {
                        ShowEmptyFolderView("Folder is empty.");
                    }
                    else
                    {
                        ShowListView();

                        // this is kinda unclean, but is to prevent large calls to databse for file items
                        if (_vaultItems.Count >= 25 && !_loadMoreEventAttached)
                        {
                            // The 25 here matches the default page size; load-more is attached
                            // only once a full first page of files is held, and
                            // FetchFileItemsAsync detaches it when a page comes back empty.
                            VaultItemsListView.LoadMoreCommand += VaultItemsListView_LoadMoreCommand;
                            _loadMoreEventAttached = true;
                        }
                    }
                }

                // A new collection is assigned each time rather than edited in place, so the view
                // always mirrors the current list order.
                ObservableCollection<VaultItem> vaultItems = new ObservableCollection<VaultItem>(items);
                VaultItemsListView.ItemsSource = vaultItems;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// ParentItemID is null, PageNumber 1, PageSize 25, sorted by Name ascending; the same sort
        /// strings are matched by UpdateSortButtonLayout and SortListByGVI.
        /// </summary>
        public GetVaultItemsParam DefaultGetVaultItemsParam()
        {
            return new GetVaultItemsParam()
            {
                ParentItemID = null,
                PageNumber = 1,
                PageSize = 25,
                SortColumn = "Name",
                SortDirection = "ASC",
            };
        }

        /// <summary>
        /// Handler for the UpdateVaultItemList message; it reloads the current PageNumber as a
        /// first load, replacing _vaultItems.
        /// </summary>
        public async Task UpdateVaultItemListAsync(object sender, int param)
        {
            try
            {
                await FetchFileItemsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Handler for the UpdateFolderList message; it re-fetches the subfolders of the current
        /// parent.
        /// </summary>
        public async Task UpdateFolderListAsync(object sender, int param)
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

        /// <summary>
        /// Applies one changed item to the local lists without a server call: trashed items are
        /// filtered out, others replace the entry with the same ItemID. Only _folders and
        /// _vaultItems are touched, not the search or favorites lists.
        /// </summary>
        public void UpdateLocalVaultItem(object sender, VaultItem vaultItem)
        {
            try
            {
                // remove from list
                if (vaultItem.IsTrashed)
                {
                    if (vaultItem.IsFolder)
                    {
                        _folders = _folders.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }
                    else
                    {
                        _vaultItems = _vaultItems.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }
                }
                else
                {
                    if (vaultItem.IsFolder)
                    {
                        // Single throws when the item is absent or duplicated; the catch then
                        // reports it, and the list and view stay unchanged.
                        var item = _folders.Where(x => x.ItemID == vaultItem.ItemID).Single();
                        _folders[_folders.IndexOf(item)] = vaultItem;
                    }
                    else
                    {
                        var item = _vaultItems.Where(x => x.ItemID == vaultItem.ItemID).Single();
                        _vaultItems[_vaultItems.IndexOf(item)] = vaultItem;
                    }
                }

                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Handler for the UpdateListViewSorting message, which reads the sort fields already held
        /// in _getVaultItemsParam; that same object was passed to SortByPopover. If every file page
        /// is already loaded, or a search or favorites list is shown, the lists are re-sorted
        /// locally; otherwise the files are re-queried.
        /// </summary>
        public async Task UpdateListViewSortingAsync(object sender, int param)
        {
            try
            {
                UpdateSortButtonLayout();

                // When _canLoadMore is false, all files are held locally, so a local sort is
                // complete; the inner else handles exactly that default-view case.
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

                    UpdateVaultNavigationPageListView();

                    return;
                }

                if (_canLoadMore)
                {
                    _folders = SortListByGVI(_folders);

                    // More pages exist on the server, so sorting only the loaded ones would be
                    // wrong; paging restarts at page 1 under the new sort, while folders, which
                    // are not paged, are sorted locally.
                    _getVaultItemsParam.PageNumber = 1;
                    await UpdateVaultItemListAsync(sender, param);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns a new list in the current sort, with folders before files; an unmatched column
        /// or direction returns the input list as is.
        /// </summary>
        public List<VaultItem> SortListByGVI(List<VaultItem> listToSort)
        {
            if (_getVaultItemsParam.SortColumn == "Name" && _getVaultItemsParam.SortDirection == "ASC")
            {
                // The second sort overrides the first, but LINQ ordering is stable, so name order
                // survives within each group. E.g. folder "Zeta", file "alpha.doc" and folder
                // "Beta" sort by name to alpha.doc, Beta, Zeta, then by IsFolder to Beta, Zeta,
                // alpha.doc.
                listToSort = new List<VaultItem>(listToSort.OrderBy(x => x.Name).OrderByDescending(x => x.IsFolder));
            }
            else if (_getVaultItemsParam.SortColumn == "Name" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = new List<VaultItem>(listToSort.OrderByDescending(x => x.Name).OrderByDescending(x => x.IsFolder));
            }

            if (_getVaultItemsParam.SortColumn == "CreatedDate" && _getVaultItemsParam.SortDirection == "ASC")
            {
                listToSort = new List<VaultItem>(listToSort.OrderBy(x => x.CreatedDate).OrderByDescending(x => x.IsFolder));
            }
            else if (_getVaultItemsParam.SortColumn == "CreatedDate" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = new List<VaultItem>(listToSort.OrderByDescending(x => x.CreatedDate).OrderByDescending(x => x.IsFolder));
            }

            if (_getVaultItemsParam.SortColumn == "FileSize" && _getVaultItemsParam.SortDirection == "ASC")
            {
                listToSort = new List<VaultItem>(listToSort.OrderBy(x => x.FileSize).OrderByDescending(x => x.IsFolder));
            }
            else if (_getVaultItemsParam.SortColumn == "FileSize" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = new List<VaultItem>(listToSort.OrderByDescending(x => x.FileSize).OrderByDescending(x => x.IsFolder));
            }

            // Callers must assign the result back, since the argument list itself is not
            // reordered.
            return listToSort;
        }

        #region Service Calls

        /// <summary>
        /// Fetches the page named by _getVaultItemsParam: a first load replaces _vaultItems, and
        /// loadNextPage appends the next page. Either way, the whole list is then re-sorted locally
        /// and the view redrawn. Failures show an alert and leave the list as it was.
        /// </summary>
        private async Task FetchFileItemsAsync(bool loadNextPage = false)
        {
            try
            {
                if (DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    if (loadNextPage)
                    {
                        // PageNumber is advanced before the request. A failed request moves it
                        // back, so the next load-more asks for the page that failed again.
                        _getVaultItemsParam.PageNumber += 1;
                    }

                    // The request carries the shared param, so its current sort column and
                    // direction also shape the server-side page order.
                    var result = await _vaultApiService.GetFileItemsAsync(_getVaultItemsParam);

                    if (!result.Success)
                    {
                        if (loadNextPage)
                        {
                            // E.g. a failed request for page 3 puts PageNumber back to 2, so the
                            // next scroll asks for page 3 again.
                            _getVaultItemsParam.PageNumber -= 1;
                        }

                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                        return;
                    }
                    else
                    {
                        // load next page
                        if (loadNextPage)
                        {
                            if (_canLoadMore)
                            {
                                // An empty page ends paging: the handler is detached and the
                                // method returns without redrawing. PageNumber stays on the empty
                                // page number.
                                if (result.Value.Count == 0)
                                {
                                    _canLoadMore = false;
                                    VaultItemsListView.LoadMoreCommand -= VaultItemsListView_LoadMoreCommand;
                                    _loadMoreEventAttached = false;
                                    return;
                                }

                                // Appended items land in sorted position because the whole list is
                                // re-sorted below.
                                _vaultItems.AddRange(result.Value.ToList());
                            }
                        }
                        // first load
                        else
                        {
                            // A first load also covers re-sorting and message-driven reloads,
                            // which discard any pages appended earlier.
                            _vaultItems = result.Value.ToList();
                        }
                    }

                    _vaultItems = SortListByGVI(_vaultItems);

                    UpdateVaultNavigationPageListView();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
            }
        }

        /// <summary>
        /// Folders are fetched in one call by parent id alone, with no paging; the result replaces
        /// _folders and redraws the view.
        /// </summary>
        private async Task FetchFoldersAsync()
        {
            try
            {
                if (DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var result = await _vaultApiService.GetSubfoldersAsync(_getVaultItemsParam.ParentItemID);

                    if (!result.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                        return;
                    }

                    // Trashed folders are dropped here; the name order is then replaced by
                    // SortListByGVI on the next line.
                    _folders = result.Value.Where(x => !x.IsTrashed).OrderBy(x => x.Name).ToList();
                    _folders = SortListByGVI(_folders);

                    UpdateVaultNavigationPageListView();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
            }
        }

        /// <summary>
        /// Fills _starred without redrawing; SetupStarView redraws after this returns.
        /// </summary>
        private async Task FetchStarredItemsAsync()
        {
            try
            {
                if (DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var result = await _vaultApiService.GetStarredItemsAsync(_getVaultItemsParam);

                    if (!result.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                        return;
                    }

                    // Trashed items are excluded, matching how folders are filtered.
                    _starred = result.Value.Where(x => !x.IsTrashed).ToList();
                    _starred = SortListByGVI(_starred);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
            }
        }

        /// <summary>
        /// The search runs through the service with the raw entry text and a false flag, and does
        /// not use the current ParentItemID. It fills _searchResults without redrawing, leaving
        /// that to the caller.
        /// </summary>
        private async Task FetchSearchVaultItemsAsync(string searchTerm)
        {
            try
            {
                if (DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var result = await _vaultApiService.GetSearchVaultItemsAsync(searchTerm, false);

                    if (!result.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                        return;
                    }

                    // Grouping folders first is repeated by SortListByGVI, which also applies the
                    // chosen sort column.
                    _searchResults = result.Value.OrderByDescending(x => x.IsFolder).ToList();
                    _searchResults = SortListByGVI(_searchResults);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Loads the allowed extensions and caches them for ten minutes under the same key the
        /// constructors read, so pages created within that window skip this call.
        /// </summary>
        private async Task FetchAllowedAttachmentExtensions()
        {
            try
            {
                if (DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var result = await _vaultApiService.GetAllowedAttachmentExtensions();

                    if (!result.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                        return;
                    }

                    // CACHE
                    App.SetMemoryCache("_allowedFileTypes", result.Value, DateTimeOffset.Now.AddMinutes(10));
                    // The field is set along with the cache, so this page's file checks work at
                    // once without re-reading the cache.
                    _allowedFileTypes = result.Value;
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
            }
        }
        #endregion

        #region Search Filtering

        /// <summary>
        /// Pressing return with a non-blank query switches to search mode; blank text keeps the
        /// current view.
        /// </summary>
        private async void SearchEntry_CompletedAsync(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
            {
                await SetupSearchView();
                UpdateVaultNavigationPageListView();
            }
        }

        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ClearSearch.IsVisible = e.NewTextValue.Length > 0;
        }

        /// <summary>
        /// Clears only the search state and box; callers set the other flags and redraw the list
        /// themselves.
        /// </summary>
        private void RemoveSearchFiltering()
        {
            _isSearchView = false;

            SearchEntry.Text = "";
            ClearSearch.IsVisible = false;
        }
        #endregion
    }
}
