/*
 * Implements a page for picking one vault file, for use as a message attachment, by browsing
 * folders, favorites or search results. OnAppearing loads the current folder's subfolders and
 * first page of files, plus the allowed extensions if the cache has none. It then listens for
 * MessagingCenter messages that reload lists, re-sort or patch local items, and OnDisappearing
 * stops listening. Every fetch and re-sort feeds the shared lists into
 * UpdateVaultNavigationPageListView, which picks what to show from the _isSearchView and
 * _isStarView flags. Tapping a folder pushes a new instance of this page, and tapping an allowed
 * file raises OnPassAttachments and closes the picker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using Rg.Plugins.Popup.Services;
using JaltaRix.Interfaces;
using PrideTor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Pages.Vault;

namespace JaltaRix.Views.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultItemSelectPage : ContentPage
    {
        /// <summary>
        /// Raised with a VaultItemPickedEventArgs carrying the picked file, and only after its
        /// extension and size checks pass; nested folder pages forward it to the first page's
        /// subscribers.
        /// </summary>
        public event EventHandler OnPassAttachments;

        /// <summary>
        /// Subfolders and files of the current folder, both kept folder-first and sorted by
        /// SortListByGVI; together they form the default view, and _vaultItems grows page by page
        /// when more files are loaded.
        /// </summary>
        List<TPVaultItem> _folders = new List<TPVaultItem>();
        List<TPVaultItem> _vaultItems = new List<TPVaultItem>();
        /// <summary>
        /// Favorites and search results are separate lists, so switching views does not discard the
        /// default folder and file lists.
        /// </summary>
        List<TPVaultItem> _starred = new List<TPVaultItem>();
        List<TPVaultItem> _searchResults = new List<TPVaultItem>();
        List<string> _allowedFileTypes = new List<string>();
        /// <summary>
        /// Set only by the folder constructor; an empty name makes the default view hide the title
        /// bar, and the favorites view title "Favorites" instead of the folder name.
        /// </summary>
        string _folderName;
        /// <summary>
        /// At most one of these is true: the Setup methods set both flags each time, and both false
        /// means the default folder view.
        /// </summary>
        bool _isSearchView;
        bool _isStarView;
        /// <summary>
        /// Becomes false once a next-page request returns no items, which stops further paging
        /// until a pull-to-refresh resets it.
        /// </summary>
        bool _canLoadMore = true;
        /// <summary>
        /// Guards against adding the load-more handler twice to VaultItemsListView.LoadMoreCommand,
        /// which would fetch two pages per trigger.
        /// </summary>
        bool _loadMoreEventAttached;
        /// <summary>
        /// Request state shared by every fetch: parent folder, page number, page size and sort;
        /// SortListByGVI also reads its sort fields for local ordering.
        /// </summary>
        GetVaultItemsParam _getVaultItemsParam;
        ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam _sortParam; // the popover's copy of the sort
        /// <summary>
        /// Chooses between PopModalAsync and PopToRootAsync when closing, and is copied into each
        /// nested folder page.
        /// </summary>
        bool _isModal;

        /// <summary>
        /// Root-level picker: starts from the default parameters, with no parent item, page 1 of 25
        /// and sorting by name ascending, and shows no folder title.
        /// </summary>
        public VaultItemSelectPage(bool isModal = false)
        {
            try
            {
                InitializeComponent();

                // Reads the extension list cached by FetchAllowedAttachmentExtensions; a null
                // result is handled by OnAppearing, which fetches the list again.
                _allowedFileTypes = App.GetMemoryCache<List<string>>("_allowedFileTypes");

                Title = "Select A File";

                // Must run before UpdateSortButtonLayout, which reads this parameter's sort column
                // and direction.
                _getVaultItemsParam = DefaultGetVaultItemsParam();
                UpdateSortButtonLayout();

                if (Device.RuntimePlatform == Device.Android)
                {
                    SearchEntry.FontSize = 13;
                }

                // Assigned last, so if an earlier step throws, the catch leaves the flag at false
                // and closing pops to root.
                _isModal = isModal;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Folder picker used for nested navigation; the caller passes a parameter object that this
        /// page then owns and changes, and sets _isModal after construction.
        /// </summary>
        public VaultItemSelectPage(GetVaultItemsParam getVaultItemsParam, string folderName)
        {
            try
            {
                InitializeComponent();

                _allowedFileTypes = App.GetMemoryCache<List<string>>("_allowedFileTypes");

                _folderName = folderName;
				_getVaultItemsParam = getVaultItemsParam;
                // Always starts the folder at page 1, whatever page number the parent page had
                // reached.
                _getVaultItemsParam.PageNumber = 1;

                // Shows the folder name with the title icon.
                ShowOptionalTitles(_folderName, string.Empty, true);
                UpdateSortButtonLayout();

                if (Device.RuntimePlatform == Device.Android)
                {
                    SearchEntry.FontSize = 13;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Runs on every appearance, including returning from a nested folder page; lists that are
        /// already filled are not fetched again.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                // Zero stands for an account ID not loaded yet, so the ID is requested once and
                // kept in AppSettings.
                if (AppSettings.VaultAccountID == 0)
                {
                    AppSettings.VaultAccountID = (await RestHelper.GetVaultAccountAsync()).Data;
                }

                // Subscribed here and removed in OnDisappearing, so only the page on screen reacts
                // to these messages.
                MessagingCenter.Subscribe<Application, TPVaultItem>(Application.Current, "UpdateLocalVaultItem", (sender, vaultItem) =>
                {
                    UpdateLocalVaultItem(sender, vaultItem);
                });

                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateListViewSorting", async (sender, param) =>
                {
                    await UpdateListViewSortingAsync(sender, param);
                });

                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateFolderList", async (sender, param) =>
                {
                    await UpdateFolderListAsync(sender, param);
                });

                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateVaultItemList", async (sender, param) =>
                {
                    await UpdateVaultItemListAsync(sender, param);
                });

                base.OnAppearing();

                // Folders load before files; each fetch refreshes the list on its own, so the
                // folders can appear before the files arrive.
                if (_folders.Count == 0)
                {
                    await FetchFoldersAsync();
                }

                if (_vaultItems.Count == 0)
                {
                    await FetchFileItemsAsync();
                }

                // GetMemoryCache returns null once the ten-minute entry has expired or was never set.
                // The list is then fetched again here.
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

        /// <summary>
        /// Removes the same four subscriptions that OnAppearing adds, matching each message name
        /// and argument type.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateFolderList");
                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateVaultItemList");
                MessagingCenter.Unsubscribe<Application, TPVaultItem>(Application.Current, "UpdateLocalVaultItem");
                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateListViewSorting");
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region Helper Functions

        /// <summary>
        /// Each check is separate, so an unknown column or direction leaves the label or arrow as
        /// it was; for example, "FileSize" with "DESC" shows "Size" and v_desc.png.
        /// </summary>
        void UpdateSortButtonLayout()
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
        /// The title bar is always made visible; the title and subtitle labels are each hidden when
        /// their text is null or empty, and the icon follows showTitleIcon.
        /// </summary>
        void ShowOptionalTitles(string title, string subtitle, bool showTitleIcon = false)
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

        void HideOptionalTitles()
        {
            OptionalTitleLayout.IsVisible = false;
        }

        void HideFilterButtons()
        {
            AllButton.IsVisible = false;
            FavoritesButton.IsVisible = false;
        }

        /// <summary>
        /// Swaps the list for a label, so an empty result shows text instead of a blank list.
        /// </summary>
        void ShowEmptyFolderView(string emptyText)
        {
            VaultItemsListView.IsVisible = false;
            EmptyListViewLabel.IsVisible = true;
            EmptyListViewLabel.Text = emptyText;
        }

        void ShowListView()
        {
            VaultItemsListView.IsVisible = true;
            EmptyListViewLabel.IsVisible = false;
        }
        #endregion

        #region GUI Functions Common
        /// <summary>
        /// Sets the layout for normal view, shows all folders and vault items.
        /// </summary>
        void SetupDefaultView()
        {
            // Clearing both flags makes UpdateVaultNavigationPageListView combine _folders and
            // _vaultItems rather than using a filtered list.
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

            // Also empties the search box and hides its clear button.
            RemoveSearchFiltering();

            FilterAllLabel.FontAttributes = FontAttributes.Bold;
            StarFilterImage.Source = "v_heart_outline.png";
            UpdateVaultNavigationPageListView();
        }

        /// <summary>
        /// Sets the layout for filtered search view, only shows matching folders and vault items. This should only be called when the search enter button is pressed.
        /// </summary>
        async Task SetupSearchView()
        {
            // The flags are set before the fetch, so a failed fetch still shows the search view,
            // with whatever _searchResults already held.
            _isStarView = false;
            _isSearchView = true;
            // The request carries only the search term, not this page's folder or sort; the
            // results are ordered afterwards by SortListByGVI.
            await FetchSearchVaultItemsAsync(SearchEntry.Text);

            FilterAllLabel.FontAttributes = FontAttributes.None;
            StarFilterImage.Source = "v_heart_outline.png";
            ShowOptionalTitles("Search Results", string.Empty);

            UpdateVaultNavigationPageListView();
        }

        /// <summary>
        /// Sets the layout for filtered search view, only shows starred folders and vault items.
        /// </summary>
        async Task SetupStarView()
        {
            // Favorites are fetched again each time this view is entered, using this page's
            // parameters and so its parent folder.
            _isStarView = true;
            _isSearchView = false;
            // On a failed request _starred keeps its previous contents, and the view still shows
            // them.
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
        /// The lists are re-sorted before the default view is rebuilt, so a sort chosen while
        /// another view was showing also applies here.
        /// </summary>
        void AllButton_Tapped(object sender, EventArgs e)
        {
            _folders = SortListByGVI(_folders);
            _vaultItems = SortListByGVI(_vaultItems);

            SetupDefaultView();
        }

		/// <summary>
		/// A non-modal picker pops to the navigation root, which closes every nested folder page at
		/// once.
		/// </summary>
		async void CloseButton_Tapped(object sender, EventArgs e)
        {
            if (!_isModal)
            {
                await Navigation.PopToRootAsync();
            }
            else
            {
                await Navigation.PopModalAsync();
            }
        }

		async void FavoritesButton_Tapped(object sender, EventArgs e)
        {
            await SetupStarView();
        }

		async void SortButton_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                // The popover gets a copy in its own parameter type; the sort it chooses is applied to
                // this page's requests when it reports back through the UpdateListViewSorting message.
                _sortParam = new ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam { SortColumn = _getVaultItemsParam.SortColumn, SortDirection = _getVaultItemsParam.SortDirection };
                await PopupNavigation.Instance.PushAsync(new SortByPopover(_sortParam));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens a list of selected vault item if the selected item is a folder, else go back to NewMessage page with the selected attachments.
        /// </summary>
		void VaultItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Selection is cleared right away so the same row can be tapped again; clearing raises
            // this handler again with a null item, which the null check ignores.
            try
            {
                var data = e.SelectedItem as TPVaultItem;
                VaultItemsListView.SelectedItem = null;
                if (data == null)
                {
                    return;
                }

                // Folders are opened as a new page with this folder as the parent and the current
                // page size and sort.
                if (data.IsFolder)
                {
                    var vaultItemSelectPage = new VaultItemSelectPage(
                        new GetVaultItemsParam()
                        {
                            ParentItemID = data.ItemID,
                            PageNumber = _getVaultItemsParam.PageNumber,
                            PageSize = _getVaultItemsParam.PageSize,
                            SortColumn = _getVaultItemsParam.SortColumn,
                            SortDirection = _getVaultItemsParam.SortDirection
                        }, data.Name);

                    // Adding the current delegate copies its invocation list at this moment, so
                    // the child page notifies the same subscribers; if there are none yet, the
                    // child gets none.
                    vaultItemSelectPage.OnPassAttachments += OnPassAttachments;
                    // Set after construction because the folder constructor takes no modal flag.
                    vaultItemSelectPage._isModal = _isModal;
					Navigation.PushAsync(vaultItemSelectPage);
                }
                else
                {
                    var fileNameWithoutExt = Path.GetFileNameWithoutExtension(data.Name);
                    var extension = Path.GetExtension(data.Name);

                    //The API did not return the allowed file types yet
                    if (_allowedFileTypes == null)
                    {
                        Navigation.PopToRootAsync();
                        return;
                    }

                    //Check if selected attachment file type is allowed
                    if (!_allowedFileTypes.Contains(extension.ToLower()))
                    {
                        UserDialogs.Instance.Alert("This file type cannot be added as an attachment.");
                        return;
                    }

                    //Check if file is lower than 50mb
                    if (data.FileSize > 52428800)
                    {
                        // The limit is 50 × 1024 × 1024 = 52,428,800 bytes; a file of exactly that
                        // size is accepted.
                        UserDialogs.Instance.Alert("Attachments can only be up to 50Mb in size.");
                        return;
                    }

                    // Subscribers are notified before the page closes, so they get the item while
                    // this page is still on the stack.
                    OnPassAttachments?.Invoke(this, new VaultItemPickedEventArgs(data));

                    if (!_isModal)
                    {
                        Navigation.PopToRootAsync();
                    }
                    else
                    {
                        Navigation.PopModalAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

		async void VaultItemsListView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                // In search view, a blank search box leaves the current results unchanged and only
                // ends the refresh.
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
                    // A full refresh restarts paging at page 1 and allows more pages to load,
                    // undoing the stop set by an earlier empty page.
                    _getVaultItemsParam.PageNumber = 1;
                    _canLoadMore = true;
                    await FetchFoldersAsync();
                    await FetchFileItemsAsync();

                    SetupDefaultView();
                }

                // Ends the pull-to-refresh indicator whichever view was refreshed.
                VaultItemsListView.EndRefresh();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void VaultItemsListView_LoadMoreCommand(object sender, EventArgs e)
        {
            // The handler runs the load on the main thread, because loading updates the list's
            // items and other controls.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VaultItemsListView_LoadNextPage();
            });
        }
        #endregion

        #region GUI Functions Specific
        async Task VaultItemsListView_LoadNextPage()
        {
            //No need to load more, all search results/favorites already loaded
            if (_isSearchView || _isStarView)
            {
                return;
            }

            // Once an empty page has cleared _canLoadMore, scrolling to the end sends no more
            // requests.
            if (_canLoadMore)
            {
                await FetchFileItemsAsync(true);
            }
        }

        /// <summary>
        /// Refreshes the ListView by adding all the necessary folders/vault items.
        /// </summary>
        void UpdateVaultNavigationPageListView()
        {
            try
            {
                // A new list is built on every call, so the ListView always gets a fresh
                // collection instead of an edited one.
                var allItems = new List<TPVaultItem>();

                if (_isSearchView)
                {
                    allItems.AddRange(_searchResults);

                    if (allItems.Count == 0)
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
                    allItems.AddRange(_starred);

                    if (allItems.Count == 0)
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
                    allItems.AddRange(_folders);
                    allItems.AddRange(_vaultItems);

                    if (allItems.Count == 0)
                    {
                        ShowEmptyFolderView("Folder is empty.");
                    }
                    else
                    {
                        ShowListView();
                        // Twenty-five matches the default page size: fewer files means the first
                        // page was the last, so paging is never turned on.
                        if (_vaultItems.Count >= 25)
                        {
                            // Attached once and detached in FetchFileItemsAsync when a page comes
                            // back empty; the flag keeps the handler from being added twice.
                            if (!_loadMoreEventAttached)
                            {
                                VaultItemsListView.LoadMoreCommand += VaultItemsListView_LoadMoreCommand;
                                _loadMoreEventAttached = true;
                            }
                        }
                    }
                }

                // Replacing ItemsSource redraws the whole list, and the scroll position may not be
                // kept after a page is appended.
                var observable = new ObservableCollection<TPVaultItem>(allItems);
                VaultItemsListView.ItemsSource = observable;

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        #region Helpers
        public GetVaultItemsParam DefaultGetVaultItemsParam()
        {
            // A null ParentItemID sends no parent item in the folder and file requests; the "Name"
            // and "ASC" values are among those that UpdateSortButtonLayout and SortListByGVI
            // recognise.
            return new GetVaultItemsParam()
            {
                ParentItemID = null,
                PageNumber = 1,
                PageSize = 25,
                SortColumn = "Name",
                SortDirection = "ASC"
            };
        }

        /// <summary>
        /// Reloads the vault item list.
        /// </summary>
        public async Task UpdateVaultItemListAsync(object sender, int param)
        {
            try
            {
                // Runs as a first-page load, so it replaces _vaultItems with the page given by the
                // current PageNumber instead of appending.
                await FetchFileItemsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reloads the folder list.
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
        /// Updates edited or deleted item.
        /// </summary>
        public void UpdateLocalVaultItem(object sender, TPVaultItem vaultItem)
        {
            try
            {
                // Trashed items are removed from the list that matches their type, by ItemID; the
                // list is then shown again.
                if (vaultItem.IsTrashed)
                {
                    if (vaultItem.IsFolder)
                    {
                        // Builds a new list without the item instead of removing it from the old
                        // one.
                        _folders = _folders.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }
                    else
                    {
                        _vaultItems = _vaultItems.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }
                }
                else if (vaultItem.IsFolder)
                {
                    // Single throws if no item, or more than one, has this ItemID; the catch then
                    // reports the exception and the list is not shown again.
                    var oldVaultItemFolder = _folders.Where(x => x.ItemID == vaultItem.ItemID).Single();
                }
                else
                {
                    var oldVaultItemFile = _vaultItems.Where(x => x.ItemID == vaultItem.ItemID).Single();
                }

                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Handler for updating list order when a vault item that was edited is saved.
        /// </summary>
        public async Task UpdateListViewSortingAsync(object sender, int param)
        {
            try
            {
                // _sortParam is null until the sort popover has been opened once; it holds the
                // choice the popover made on its copy.
                if (_sortParam != null) { _getVaultItemsParam.SortColumn = _sortParam.SortColumn; _getVaultItemsParam.SortDirection = _sortParam.SortDirection; }
                UpdateSortButtonLayout();

                // Search results, favorites and a file list that is already complete are re-sorted
                // in memory, because every item is already loaded.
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
                    // When more pages exist, only folders are re-sorted locally; files are fetched
                    // again from page 1 so the server's order fits later pages.
                    _folders = SortListByGVI(_folders);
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
        /// Sorts the list by the selected sort column and sort direction, keeping folders first.
        /// </summary>
        /// <returns>The sorted list.</returns>
        /// <param name="listToSort">List to sort.</param>
        public List<TPVaultItem> SortListByGVI(List<TPVaultItem> listToSort)
        {
            // Each branch sorts by the chosen column and then by IsFolder, descending; LINQ
            // ordering is stable, so the second sort puts folders first and keeps the column order
            // inside each group.
            if (_getVaultItemsParam.SortColumn == "Name" && _getVaultItemsParam.SortDirection == "ASC")
            {
                // For example, files "b" and "a" and folder "z" become "z", "a", "b" when sorting
                // by name ascending.
                listToSort = new List<TPVaultItem>(listToSort.OrderBy(x => x.Name).OrderByDescending(x => x.IsFolder));
            }
            else if (_getVaultItemsParam.SortColumn == "Name" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = new List<TPVaultItem>(listToSort.OrderByDescending(x => x.Name).OrderByDescending(x => x.IsFolder));
            }

            if (_getVaultItemsParam.SortColumn == "CreatedDate" && _getVaultItemsParam.SortDirection == "ASC")
            {
                listToSort = new List<TPVaultItem>(listToSort.OrderBy(x => x.CreatedDate).OrderByDescending(x => x.IsFolder));
            }
            else if (_getVaultItemsParam.SortColumn == "CreatedDate" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = new List<TPVaultItem>(listToSort.OrderByDescending(x => x.CreatedDate).OrderByDescending(x => x.IsFolder));
            }

            if (_getVaultItemsParam.SortColumn == "FileSize" && _getVaultItemsParam.SortDirection == "ASC")
            {
                listToSort = new List<TPVaultItem>(listToSort.OrderBy(x => x.FileSize).OrderByDescending(x => x.IsFolder));
            }
            else if (_getVaultItemsParam.SortColumn == "FileSize" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = new List<TPVaultItem>(listToSort.OrderByDescending(x => x.FileSize).OrderByDescending(x => x.IsFolder));
            }

            // An unknown column or direction leaves the list in its incoming order without copying
            // it.
            return listToSort;
        }
        #endregion

        #region API Calls
        /// <summary>
        /// This will fetch the file vault items of the selected path from the API.
        /// </summary>
        async Task FetchFileItemsAsync(bool loadNextPage = false)
        {
            try
            {
                // With no connection only an alert is shown, and the lists and page number stay
                // unchanged.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    if (loadNextPage)
                    {
                        // The page number is raised before the request so the next page is
                        // fetched; a non-OK status lowers it back.
                        _getVaultItemsParam.PageNumber += 1;
                    }

                    var data = await RestHelper.GetFileItemsAsync(_getVaultItemsParam);

                    // A 403 is checked before ResponseStatus, since a request that got a 403 reply
                    // still counts as completed; it leads to the sign-out prompt instead of an
                    // error alert.
                    if (data.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (data.ResponseStatus != ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }
                    else if (data.StatusCode != HttpStatusCode.OK)
                    {
                        if (loadNextPage)
                        {
                            _getVaultItemsParam.PageNumber -= 1;
                        }

                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                        return;
                    }
                    if (loadNextPage)
                    {
                        if (_canLoadMore)
                        {
                            // An empty next page means every file is loaded: paging stops, the
                            // load-more handler is removed, and the list is not shown again.
                            if (data.Data.Count == 0)
                            {
                                _canLoadMore = false;
                                VaultItemsListView.LoadMoreCommand -= VaultItemsListView_LoadMoreCommand;
                                _loadMoreEventAttached = false;
                                return;
                            }
                            // Appended pages are merged and then the whole list is re-sorted
                            // below, so new rows may land anywhere, not only at the end.
                            _vaultItems.AddRange(data.Data.ToList());

                        }
                    }
                    else
                    {
                        // A first-page load replaces the file list, which drops any pages loaded
                        // before.
                        _vaultItems = data.Data.ToList();
                    }

                    // Files are sorted locally as well, so the chosen sort applies even to rows
                    // the server returns in another order.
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
        /// This will fetch the available folders of the selected path from the API.
        /// </summary>
        async Task FetchFoldersAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // Only the parent folder is sent; paging and sort are not, so all subfolders
                    // come back in one request and are sorted locally.
                    var data = await RestHelper.GetSubfoldersAsync(_getVaultItemsParam.ParentItemID);

                    if (data.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (data.ResponseStatus != ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }
                    else if (data.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                        return;
                    }

                    // Trashed folders are dropped, and the name order is then replaced by
                    // SortListByGVI's folder-first order for the chosen column.
                    _folders = data.Data.Where(x => !x.IsTrashed)
                        .OrderBy(x => x.Name).ToList();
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
        /// This will fetch the available folders and vault items with Star = true
        /// </summary>
        async Task FetchStarredItemsAsync()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // This fetch only fills _starred; SetupStarView shows the list afterwards.
                    var data = await RestHelper.GetStarredItemsAsync(_getVaultItemsParam);

                    if (data.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (data.ResponseStatus != ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }
                    else if (data.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                        return;
                    }
                    // Trashed favorites are filtered out here, just as trashed folders are in
                    // FetchFoldersAsync.
                    _starred = data.Data.Where(x => !x.IsTrashed).ToList();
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
        /// This will fetch the vault items from the API that matches the search parameter.
        /// </summary>
        async Task FetchSearchVaultItemsAsync(string searchTerm)
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // The results can hold folders and files, so they are grouped folder-first
                    // here and then fully ordered by SortListByGVI.
                    var data = await RestHelper.GetSearchVaultItemsAsync(searchTerm, false);

                    if (data.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (data.ResponseStatus != ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }
                    else if (data.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                        return;
                    }
                    // This folder-first ordering is redone by SortListByGVI for every known sort,
                    // so it only decides the order when the sort is unknown.
                    _searchResults = data.Data.OrderByDescending(x => x.IsFolder).ToList();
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
        /// This will fetch the list of allowed attachment file extension.
        /// </summary>
        async Task FetchAllowedAttachmentExtensions()
        {
            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var data = await RestHelper.GetAllowedAttachmentExtensions();

                    if (data.StatusCode == HttpStatusCode.Forbidden)
                    {
                        AppCommonHelper.SignOutPrompt();
                        return;
                    }

                    if (data.ResponseStatus != ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }
                    else if (data.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                        return;
                    }

                    // The list is cached for ten minutes under the key both constructors read, so
                    // pages opened within that time skip this request.
                    App.SetMemoryCache("_allowedFileTypes", data.Data, DateTimeOffset.Now.AddMinutes(10));
                    _allowedFileTypes = data.Data;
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

        #region Search Functions
        /// <summary>
        /// Searches for the vault items that match the search criteria when pressing the enter or search button.
        /// </summary>
        async void SearchEntry_CompletedAsync(object sender, EventArgs e)
        {
            // Whitespace-only text is ignored, so it does not start an empty search.
            if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
            {
                await SetupSearchView();
                UpdateVaultNavigationPageListView();
            }
        }

        /// <summary>
        /// Show or hide the "X" button to clear the search text.
        /// </summary>
        void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Fires on every keystroke; the clear button shows whenever the box holds any
            // character, including spaces.
            ClearSearch.IsVisible = e.NewTextValue.Length > 0;
        }

        /// <summary>
        /// Resets the layout to default and clears search.
        /// </summary>
        void RemoveSearchFiltering()
        {
            // Clears only the search flag; callers set _isStarView themselves.
            _isSearchView = false;

            // Emptying the text raises SearchEntry_TextChanged, which also hides the clear button.
            SearchEntry.Text = "";
            ClearSearch.IsVisible = false;
        }
        #endregion
    }
}
