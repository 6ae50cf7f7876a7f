/*
 * Drives one screen of the vault browser: a folder listing (root or subfolder) or the trash, each
 * a separate instance pushed on the navigation stack and linked to the page that opened it. Items
 * come from VaultApiService into four cached lists (folders, files, favorites and search results),
 * and UpdateVaultNavigationPageListView picks one by the current view flags and rebinds the list
 * view. A shared GetVaultItemsParam carries the folder id, page number and sort; files load in
 * pages (25 by default) with lazy loading, and SortListByGVI orders each list on the client with
 * folders first. MessagingCenter messages from uploads, popovers and other pages update the cached
 * lists in place, and moved items are queued on the parent page's VaultItemsToAdd and merged when
 * that page reappears.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Models;
using JaltaRix.Models.Vault;
using JaltaRix.Pages.Templates;
using JaltaRix.Pages.Vault.VaultItemTemplates;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Vault.Requests;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultNavigationPage : BaseContentPage
    {
        /// <summary>
        /// Folder name shown in the title strip of subfolder pages; it stays null on the root and
        /// trash pages, and SetupDefaultView and SetupStarView test it to choose between a plain
        /// title and a folder title.
        /// </summary>
        private string _folderName = null;
        /// <summary>
        /// True while search results are shown. UpdateVaultNavigationPageListView tests it before
        /// the trash and star flags, so a search made on the trash page shows the search results.
        /// </summary>
        private bool _isSearchView = false;
        /// <summary>
        /// True while favorites are shown; FavoritesButton_Tapped switches between this mode and
        /// the default listing.
        /// </summary>
        private bool _isStarView = false;
        /// <summary>
        /// Set only by SetupTrashView during construction and never cleared. Because of that it
        /// also decides which messages the page subscribes to and unsubscribes from.
        /// </summary>
        private bool _isTrashView = false;

        /// <summary>
        /// Receives items handed back by a child page that do not belong to this folder when
        /// OnAppearing drains VaultItemsToAdd.
        /// </summary>
        public List<ALRITRA.Core.Models.Vault.VaultItem> VaultItemsToRemove = new List<ALRITRA.Core.Models.Vault.VaultItem>();
        /// <summary>
        /// Filled by child pages through MoveLocalVaultItem. OnAppearing empties it, merging items
        /// whose ParentItemID matches this page's folder.
        /// </summary>
        public List<ALRITRA.Core.Models.Vault.VaultItem> VaultItemsToAdd = new List<ALRITRA.Core.Models.Vault.VaultItem>();

        /// <summary>
        /// Keeps the LoadMoreCommand handler from being attached twice; cleared when an empty page
        /// detaches the handler.
        /// </summary>
        private bool _loadMoreEventAttached = false;

        /// <summary>
        /// Page that created this one, or null on the root page; moved items are queued on its
        /// VaultItemsToAdd.
        /// </summary>
        VaultNavigationPage _parentPage = null;

        /// <summary>
        /// Query state for this page: folder id (null for the root), page number, page size, sort
        /// column and direction. Paging changes PageNumber in place, and the same object is handed
        /// to SortByPopover and to FetchStarredItemsAsync.
        /// </summary>
        private ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam _getVaultItemsParam = null;
        private readonly VaultApiService _vaultApiService;


        /// <summary>
        /// Cleared once a next-page request returns no items; a pull-to-refresh or
        /// FetchAppropriateListViewItems(true) sets it again.
        /// </summary>
        private bool _canLoadMore = true;

        /// <summary>
        /// Cached lists behind the four views. _folders and _files hold the current folder; on the
        /// trash page _files holds every trashed item, folders included.
        /// </summary>
        private List<ALRITRA.Core.Models.Vault.VaultItem> _folders = new List<ALRITRA.Core.Models.Vault.VaultItem>();
        private List<ALRITRA.Core.Models.Vault.VaultItem> _files = new List<ALRITRA.Core.Models.Vault.VaultItem>();
        private List<ALRITRA.Core.Models.Vault.VaultItem> _starred = new List<ALRITRA.Core.Models.Vault.VaultItem>();
        private List<ALRITRA.Core.Models.Vault.VaultItem> _searchResults = new List<ALRITRA.Core.Models.Vault.VaultItem>();

        /// <summary>
        /// Root vault page: starts at the top level with the default query and a create button. Any
        /// exception is reported and swallowed, so a failed step leaves the page partly set up
        /// instead of failing the navigation.
        /// </summary>
        public VaultNavigationPage() : base()
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                // The XAML controls exist only after InitializeComponent, so it has to run before
                // UpdateSortButtonLayout touches SortLabel and SortImage.
                InitializeComponent();
                Title = "Vault";

                AddCreateNewTBI();

                // Has to come before UpdateSortButtonLayout, which reads SortColumn and
                // SortDirection from this object.
                _getVaultItemsParam = DefaultGetVaultItemsParam();
                UpdateSortButtonLayout();

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        /// <summary>
        /// Subfolder page opened from VaultItemsListView_ItemSelected, which builds a new
        /// GetVaultItemsParam holding the folder id and the parent's paging and sort settings.
        /// </summary>
        public VaultNavigationPage(VaultNavigationPage parent, GetVaultItemsParam getVaultItemsParam, string folderName) : base()
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                InitializeComponent();
                AddCreateNewTBI();

                _parentPage = parent;

                _folderName = folderName;

                // A subfolder page always shows its folder name with the folder icon and no
                // subtitle.
                ShowOptionalTitles(_folderName, string.Empty, true);

                // The object is kept by reference, so paging and sort changes on this page are
                // written into the instance the caller passed in.
                _getVaultItemsParam = getVaultItemsParam;

                // Reset Page Number to 1
                _getVaultItemsParam.PageNumber = 1;

                UpdateSortButtonLayout();

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Trash page: takes the default root query (name ascending) rather than the parent's
        /// settings and adds no create button. Passed false, it builds a plain root listing with
        /// neither title nor create button.
        /// </summary>
        public VaultNavigationPage(VaultNavigationPage parent, bool isTrashView = true) : base()
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                InitializeComponent();

                _parentPage = parent;

                _getVaultItemsParam = DefaultGetVaultItemsParam();
                UpdateSortButtonLayout();



                // SetupTrashView runs here so _isTrashView is already true before any later call
                // on this page, including OnAppearing and the event subscription methods, reads
                // it.
                if (isTrashView)
                {
                    SetupTrashView();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Runs each time the page becomes visible. It looks up the vault account id once, merges
        /// items queued by child pages, fetches folders and files (or the trash) only when the
        /// cached list is empty, refreshes the upload panel and shows the intro on first use. Being
        /// async void, it is not awaited by the caller; errors are reported and swallowed.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // Zero means the account id has not been looked up yet; storing it in AppSettings
                // lets later appearances and pages skip this call.
                if (AppSettings.VaultAccountID == 0)
                {
                    AppSettings.VaultAccountID = (await _vaultApiService.GetVaultAccountAsync()).Value;
                }

                if (VaultItemsToAdd.Count > 0)
                {
                    // Loops over a snapshot, because the body removes entries from VaultItemsToAdd
                    // and removing from the list being enumerated would throw.
                    foreach (ALRITRA.Core.Models.Vault.VaultItem vaultItem in VaultItemsToAdd.ToList())
                    {
                        // Only items now living in this folder are merged; the rest are moved to
                        // VaultItemsToRemove, so VaultItemsToAdd ends empty either way.
                        if (vaultItem.ParentItemID == _getVaultItemsParam.ParentItemID)
                        {
                            if (vaultItem.IsFolder)
                            {
                                _folders.Add(vaultItem);
                            }
                            else
                            {
                                _files.Add(vaultItem);
                            }

                            VaultItemsToAdd.Remove(vaultItem);
                        }
                        else
                        {
                            VaultItemsToRemove.Add(vaultItem);
                            VaultItemsToAdd.Remove(vaultItem);
                        }
                    }

                    // Merged items were appended at the end, so both lists are re-sorted before
                    // the list view is rebuilt.
                    _folders = SortListByGVI(_folders);
                    _files = SortListByGVI(_files);

                    UpdateVaultNavigationPageListView();
                }

                // Fetching happens only on an empty cache, so returning from a child page keeps
                // every page of files already loaded; a folder that really is empty is fetched
                // again on each appearance.
                if (_folders.Count == 0 && !_isTrashView)
                {
                    await FetchFoldersAsync();
                }

                if (_files.Count == 0 && !_isTrashView)
                {
                    await FetchVaultItemsAsync();
                }

                // The trash page keeps its items in _files, so an empty _files there triggers a
                // trash fetch instead of a folder fetch.
                if (_isTrashView && _files.Count == 0)
                {
                    await FetchTrashedVaultItemsAsync();
                }

                // Only folder pages have the upload panel; false means a drained queue just hides
                // the panel instead of reloading the listing.
                if (!_isTrashView)
                {
                    await UpdateUploadLayoutAsync(false);
                }

                // The flag is set as soon as the popup starts, because ShowIntroModal is async
                // void and is not awaited.
                if (!AppSettings.HasViewedVaultIntro)
                {
                    ShowIntroModal();

                    AppSettings.HasViewedVaultIntro = true;
                }

                base.OnAppearing();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Outside the trash the page listens for upload, download, list refresh and open-trash
        /// messages; every page, trash included, handles item moves, item updates and sort changes.
        /// </summary>
        public override void SubscribeToEvents()
        {
            if (!_isTrashView)
            {
                // UploadComplete carries a success flag that OnUploadComplete uses to decide
                // whether to track the upload.
                MessagingCenter.Subscribe<Application, bool>(this, "UploadComplete", (sender, progress) => OnUploadComplete(sender, progress));

                MessagingCenter.Subscribe<Application, float>(this, "DownloadProgress", async (sender, progress) => await DownloadProgressAsync(sender, progress));

                MessagingCenter.Subscribe<Application, int>(this, "UpdateFolderList", async (sender, param) => await UpdateFolderListAsync(sender, param));

                MessagingCenter.Subscribe<Application, int>(this, "UpdateVaultItemList", async (sender, param) => await UpdateVaultItemListAsync(sender, param));

                MessagingCenter.Subscribe<Application, bool>(this, "UpdateUploadListView", async (sender, refreshOnEmpty) => await UpdateUploadListViewAsync(sender, refreshOnEmpty));

                MessagingCenter.Subscribe<Application, int>(this, "OpenTrashViewRootPage", async (sender, param) => await OpenTrashViewRootPageAsync(sender, param));
            }

            MessagingCenter.Subscribe<Application, ALRITRA.Core.Models.Vault.VaultItem>(this, "MoveLocalVaultItem", (sender, itemId) => MoveLocalVaultItem(sender, itemId));

            MessagingCenter.Subscribe<Application, ALRITRA.Core.Models.Vault.VaultItem>(this, "UpdateLocalVaultItem", (sender, vaultItem) => UpdateLocalVaultItem(sender, vaultItem));

            MessagingCenter.Subscribe<Application, int>(this, "UpdateListViewSorting", async (sender, param) => await UpdateListViewSortingAsync(sender, param));

            base.SubscribeToEvents();
        }

        /// <summary>
        /// Mirrors SubscribeToEvents with the same _isTrashView test; since the flag is set only
        /// during construction, both methods see the same value and no subscription is left behind.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            if (!_isTrashView)
            {
                MessagingCenter.Unsubscribe<Application, bool>(this, "UploadComplete");
                MessagingCenter.Unsubscribe<Application, float>(this, "DownloadProgress");
                MessagingCenter.Unsubscribe<Application, int>(this, "UpdateFolderList");
                MessagingCenter.Unsubscribe<Application, int>(this, "UpdateVaultItemList");
                MessagingCenter.Unsubscribe<Application, bool>(this, "UpdateUploadListView");
                MessagingCenter.Unsubscribe<Application, int>(this, "OpenTrashViewRootPage");
            }

            MessagingCenter.Unsubscribe<Application, ALRITRA.Core.Models.Vault.VaultItem>(this, "MoveLocalVaultItem");
            MessagingCenter.Unsubscribe<Application, ALRITRA.Core.Models.Vault.VaultItem>(this, "UpdateLocalVaultItem");
            MessagingCenter.Unsubscribe<Application, int>(this, "UpdateListViewSorting");

            base.UnsubscribeFromEvents();
        }

        /// <summary>
        /// Builds the six-step intro popup that OnAppearing shows while
        /// AppSettings.HasViewedVaultIntro is still false.
        /// </summary>
        private async void ShowIntroModal()
        {
            var introSteps = new List<IntroPopupStep>()
            {
                new IntroPopupStep("v_intro_welcome.png",
                    "Let us show you around.",
                    "The Vault is your private, secure storage space for all of your co-parenting pictures, videos, and files of any kind. It is not accessible by the other parent."
                ),
                new IntroPopupStep("v_intro_additems.png",
                    "Add items to your vault",
                    "Easily add items to your Vault by selecting the + icon in the top right corner. Choose items from your device to add to the Vault."
                ),
                new IntroPopupStep("v_intro_shareitems.png",
                    "Sharing Vault Items",
                    "You can share individual items from your Vault with anyone! Select the three dots to the right of any item to create a shareable link. Choose how long you want the other person to access the file."
                ),
                new IntroPopupStep("v_intro_addattachment.png",
                    "Attach to Conversations",
                    "Attach Vault Items directly to your conversations. Choose the attachment paperclip icon and then select the Vault option."
                ),
                new IntroPopupStep("v_intro_storage.png",
                    "Vault Storage",
                    "View your Vault storage capacity by selecting the gear icon in the upper left."
                ),
                new IntroPopupStep("v_intro_trash.png",
                    "Trash Items",
                    "You can remove items from your Vault to the Trash. In the Trash, you can view, restore, or permanently delete your removed items."
                )

            };


            var introModal = new IntroPopupPage(introSteps);

            await ShowPopupPageAsync(introModal);
        }


        /// <summary>
        /// Adds the plus toolbar button that opens CreateNewPopover for the current folder; the
        /// trash constructor does not call this, so the trash page has no plus button.
        /// </summary>
        private void AddCreateNewTBI()
        {
            ToolbarItem createTBI = new ToolbarItem();
            createTBI.IconImageSource = "plus.png";
            createTBI.Clicked += CreateNewVaultItemTBI_ClickedAsync;
            ToolbarItems.Add(createTBI);
        }

        /// <summary>
        /// Maps the sort column and direction to the label text and arrow image. Each test stands
        /// alone, so a value matching none of them leaves the previous text or image in place.
        /// </summary>
        private void UpdateSortButtonLayout()
        {
            try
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
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows the title strip above the list. Title and subtitle are each hidden when null or
        /// empty, the folder icon follows showTitleIcon, and the strip itself is always made
        /// visible. Example: ("Docs", "Favorites", true) shows the icon, "Docs" and "Favorites";
        /// ("Search Results", empty) shows only the title.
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

        /// <summary>
        /// Hides the whole strip; the title and subtitle labels keep their last values.
        /// </summary>
        private void HideOptionalTitles()
        {
            OptionalTitleLayout.IsVisible = false;
        }

        /// <summary>
        /// Called only for the trash page, which offers neither the favorites filter nor a nested
        /// trash button.
        /// </summary>
        private void HideFilterButtons()
        {
            FavoritesButton.IsVisible = false;
            TrashButton.IsVisible = false;
        }

        /// <summary>
        /// Swaps the list for a message label; ShowListView undoes this.
        /// </summary>
        private void ShowEmptyFolderView(string emptyText)
        {
            // Hide main list view, show empty folder view
            VaultItemsListView.IsVisible = false;
            EmptyListViewLabel.IsVisible = true;
            EmptyListViewLabel.Text = emptyText;
        }

        private void ShowListView()
        {
            VaultItemsListView.IsVisible = true;
            EmptyListViewLabel.IsVisible = false;
        }

        /*
        *
        * BUTTON FUNCTIONS
        * 
        */
        private void SetupDefaultView()
        {
            // Returns to the plain folder listing from the cached _folders and _files without a
            // server call: it leaves star and search modes, restores the folder title or hides the
            // strip, empties the search box and resets the heart icon.
            try
            {
                // ui settings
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

                // fetching items
                RemoveSearchFiltering();

                StarFilterImage.Source = "v_heart_outline.png";

                UpdateVaultNavigationPageListView();

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Fetches results for the current search text, then shows them. The flags are set first so
        /// the rebuild reads _searchResults; _isTrashView is left as it is, so a search from the
        /// trash page searches trashed items.
        /// </summary>
        private async Task SetupSearchView()
        {
            // ui settings
            _isStarView = false;
            _isSearchView = true;

            // fetching items
            await FetchSearchVaultItemsAsync(SearchEntry.Text);

            StarFilterImage.Source = "v_heart_outline.png";

            ShowOptionalTitles("Search Results", string.Empty);

            UpdateVaultNavigationPageListView();
        }


        /// <summary>
        /// Loads favorites for this page's query and shows them with the filled heart. A failed
        /// fetch leaves the previous _starred contents on screen. The search box is emptied because
        /// star and search modes exclude each other.
        /// </summary>
        private async Task SetupStarView()
        {
            // ui settings
            _isStarView = true;
            _isSearchView = false;

            // fetching items
            await FetchStarredItemsAsync();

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
        /// Turns this instance into the trash page: retitles it, hides the favorites, trash and
        /// settings buttons and shows Delete All. The rebuild at the end runs while _files is still
        /// empty, so the page shows "Trash is empty." with Delete All disabled until OnAppearing
        /// fetches the trash.
        /// </summary>
        private void SetupTrashView()
        {
            // Page Title
            Title = "Trash";

            // Search Bar Text
            SearchEntry.Placeholder = "Search Trash";

            // ui settings
            _isTrashView = true;
            _isStarView = false;



            HideFilterButtons();
            SettingsButton.IsVisible = false;
            DeleteAllLayout.IsVisible = true;

            UpdateVaultNavigationPageListView();
        }

        /// <summary>
        /// Refreshes the upload panel. UploadButton counts every queued file across all folders,
        /// while the panel lists only this folder's files. Example: three queued files, one of them
        /// in this folder, give "3 Files" on the button and one row in the panel.
        /// </summary>
        private async Task UpdateUploadLayoutAsync(bool refreshOnEmpty)
        {
            if (App.VaultUploadManager.TempLocalFiles.Count > 0)
            {
                UploadButton.IsVisible = true;

                if (App.VaultUploadManager.TempLocalFiles.Count == 1)
                {
                    UploadCountLabel.Text = App.VaultUploadManager.TempLocalFiles.Count.ToString() + " File";
                }
                else
                {
                    UploadCountLabel.Text = App.VaultUploadManager.TempLocalFiles.Count.ToString() + " Files";
                }
            }
            else
            {
                UploadButton.IsVisible = false;
            }

            var tempLocalFiles = FetchTempLocalFiles();
            // Stopped means the queue is paused, so the control offers Resume; otherwise it reads
            // Uploading with the pause icon.
            if (App.VaultUploadManager.Stopped)
            {
                UploadStatusLabel.Text = "Resume";
                UploadStatusImage.Source = "v_resume.png";
            }
            else
            {
                UploadStatusLabel.Text = "Uploading";
                UploadStatusImage.Source = "v_pause.png";
            }

            if (tempLocalFiles.Count > 0)
            {
                UploadLayout.IsVisible = true;
                // A new collection is bound on each call, so the rows are replaced as a whole
                // rather than edited.
                TempLocalVaultItemListView.ItemsSource = new ObservableCollection<TPTempVaultUpload>(tempLocalFiles);
            }
            else
            {
                UploadLayout.IsVisible = false;

                // Once this folder has no queued uploads, refreshOnEmpty reloads the listing from
                // page one so the finished uploads appear as server items.
                if (refreshOnEmpty)
                {
                    await FetchAppropriateListViewItems(true);
                }
            }
        }

        /// <summary>
        /// Reloads whatever this page type shows: folders then files outside the trash, trashed
        /// items inside it. Passing true restarts lazy loading at page one before fetching.
        /// </summary>
        private async Task FetchAppropriateListViewItems(bool resetLazyLoading = false)
        {
            // Initial request - reset lazy loading pagination
            if (resetLazyLoading)
            {
                _getVaultItemsParam.PageNumber = 1;
                _canLoadMore = true;
            }

            if (!_isTrashView)
            {
                await FetchFoldersAsync();
                await FetchVaultItemsAsync();
            }

            if (_isTrashView)
            {
                await FetchTrashedVaultItemsAsync();
            }
        }

        /*
        *
        * BUTTONS - TAPPED
        * 
        */
        private async void CreateNewVaultItemTBI_ClickedAsync(object sender, EventArgs e)
        {
            // Opens the create popover for the current folder (a null parent id stands for the
            // root) and hands it FetchFoldersAsync as a delegate.
            try
            {
                var popoverModal = new CreateNewPopover(_getVaultItemsParam.ParentItemID, FetchFoldersAsync);

                await ShowPopupPageAsync(popoverModal);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SettingsButton_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                // The settings button is hidden on the trash page; this check also drops any tap
                // that still reaches the handler there.
                if (_isTrashView)
                {
                    return;
                }

                var popoverModal = new SettingsPopover(this);
                await ShowPopupPageAsync(popoverModal);


            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The cached lists are re-sorted before the default view is shown, because a sort change
        /// made while favorites or search were shown re-sorts only that view's list.
        /// </summary>
        private void AllButton_Tapped(object sender, EventArgs e)
        {
            _folders = SortListByGVI(_folders);
            _files = SortListByGVI(_files);
            SetupDefaultView();
        }

        /// <summary>
        /// Works as a toggle: a tap while favorites are shown returns to the re-sorted default
        /// listing; otherwise favorites are fetched and shown.
        /// </summary>
        private async void FavoritesButton_Tapped(object sender, EventArgs e)
        {
            if (_isStarView)
            {
                _folders = SortListByGVI(_folders);
                _files = SortListByGVI(_files);
                SetupDefaultView();
            }
            else
            {
                await SetupStarView();
            }
        }

        private async void SortButton_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                // The popover receives this page's own query object, not a copy;
                // UpdateListViewSortingAsync later reads the sort fields from that same object.
                var popoverModal = new SortByPopover(_getVaultItemsParam);

                await ShowPopupPageAsync(popoverModal);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens a new trash page with this page as its parent; the 0 argument is not read.
        /// </summary>
        private async void TrashButton_Tapped(object sender, EventArgs e)
        {
            await OpenTrashViewRootPageAsync(sender, 0);
        }

        /// <summary>
        /// Works only on the trash page: after confirmation and a connectivity check, it asks the
        /// server to delete all trashed items behind a loading dialog, shows a toast on success and
        /// reloads the trash. On a failed response the dialog just closes with no message.
        /// </summary>
        private async void DeleteAllButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (_isTrashView)
                {
                    var answer = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to permanently delete all of the files in Trash?", "Delete Forever", "Delete All");

                    if (answer)
                    {
                        if (Xamarin.Forms.DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                        {
                            IProgressDialog progress = Acr.UserDialogs.UserDialogs.Instance.Loading("");

                            var apiResponse = await _vaultApiService.DeleteAllTrashAsync();

                            if (apiResponse.Success)
                            {
                                progress?.Hide();

                                var toastConfig = new Acr.UserDialogs.ToastConfig("All trashed files have been permanently deleted.");
                                toastConfig.BackgroundColor = (System.Drawing.Color)Xamarin.Forms.Color.FromHex("#ffdea5");
                                toastConfig.MessageTextColor = (System.Drawing.Color)Xamarin.Forms.Color.FromHex("1e1e1e");
                                toastConfig.Position = ToastPosition.Bottom;
                                toastConfig.Duration = TimeSpan.FromSeconds(3);

                                Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);

                                // With the trash now empty, this reload shows the empty message
                                // and greys out and disables Delete All.
                                await FetchTrashedVaultItemsAsync();

                                progress = null;
                            }
                            else
                            {
                                progress?.Hide();
                            }
                        }
                        else
                        {
                            // notify no internet connection
                            await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Clearing the selection first lets the same row be tapped again; that assignment raises
        /// this handler once more with a null item, which the null check below ends.
        /// </summary>
        private async void VaultItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var vaultItem = e.SelectedItem as ALRITRA.Core.Models.Vault.VaultItem;

                VaultItemsListView.SelectedItem = null;

                // Rows on the trash page open nothing.
                if (_isTrashView)
                {
                    return;
                }

                if (vaultItem is null)
                {
                    return;
                }

                // A folder opens a new page whose query copies this page's paging and sort
                // settings with the folder's id as parent; the new page then resets PageNumber to
                // 1. A file opens its details as a popup.
                if (vaultItem.IsFolder)
                {
                    GetVaultItemsParam getVaultItemsParam = new GetVaultItemsParam()
                    {
                        ParentItemID = vaultItem.ItemID,
                        PageNumber = _getVaultItemsParam.PageNumber,
                        PageSize = _getVaultItemsParam.PageSize,
                        SortColumn = _getVaultItemsParam.SortColumn,
                        SortDirection = _getVaultItemsParam.SortDirection

                    };
                    var nextPage = new VaultNavigationPage(this, getVaultItemsParam, vaultItem.Name);
                    await PushNavigationPage(nextPage, animated: false, changeTitle: true);
                }
                else
                {
                    // Display ItemDetails as PopUp
                    await ShowPopupPageAsync(new ItemDetailsPage(vaultItem));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pull-to-refresh reloads the active view. Search refreshes only when the box holds
        /// non-blank text; the default view restarts lazy loading at page one before fetching
        /// folders and the first page of files.
        /// </summary>
        private async void VaultItemsListView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                // refresh search
                if (_isSearchView)
                {

                    if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
                    {
                        await SetupSearchView();
                    }

                }
                // trash view
                else if (_isTrashView)
                {
                    await FetchTrashedVaultItemsAsync();
                }
                // starred view
                else if (_isStarView)
                {
                    await SetupStarView();
                }
                // default view
                else
                {
                    // Paging restarts so the refetch below replaces _files with page one instead
                    // of the last page loaded.
                    _getVaultItemsParam.PageNumber = 1;
                    _canLoadMore = true;

                    await FetchFoldersAsync();
                    await FetchVaultItemsAsync(false);

                    SetupDefaultView();
                }

                // Stops the refresh spinner once the reload is done; for a blank search nothing is
                // fetched and only the spinner stops.
                VaultItemsListView.EndRefresh();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Handler for the list view's LoadMoreCommand event. The load runs on the main thread
        /// because it rebinds the list view.
        /// </summary>
        private void VaultItemsListView_LoadMoreCommand(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VaultItemsListView_LoadNextPage();
            });
        }

        /// <summary>
        /// Lazy loading applies only to the default listing; search, trash and favorites each come
        /// back in one request.
        /// </summary>
        private async Task VaultItemsListView_LoadNextPage()
        {
            if (_isSearchView || _isTrashView || _isStarView)
            {
                return;
            }

            // lazy loading
            if (_canLoadMore)
            {
                await FetchVaultItemsAsync(loadNextPage: true);
            }
        }


        /*
        *
        * OTHER FUNCTIONS
        * 
        */
        private void UpdateVaultNavigationPageListView()
        {
            // Rebuilds the list view from the cached list of the active view, checked in the order
            // search, trash, favorites, default, and shows that view's empty message when its list
            // has no items. Each successful call binds a fresh ObservableCollection, so callers
            // must update the cached list before calling it.
            try
            {
                // Load Data
                List<ALRITRA.Core.Models.Vault.VaultItem> data = new List<ALRITRA.Core.Models.Vault.VaultItem>();

                if (_isSearchView)
                {
                    data.AddRange(_searchResults);

                    if (data.Count == 0)
                    {
                        ShowEmptyFolderView("No search results.");
                    }
                    else
                    {
                        ShowListView();
                    }
                }
                else if (_isTrashView)
                {
                    data.AddRange(_files);

                    if (data.Count == 0)
                    {
                        ShowEmptyFolderView("Trash is empty.");

                        // An empty trash greys out and disables Delete All; a trash with items
                        // turns it red and enables it.
                        DeleteAllButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#bcbcbc");
                        DeleteAllButton.IsEnabled = false;
                    }
                    else
                    {
                        DeleteAllButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#D73506");
                        DeleteAllButton.IsEnabled = true;

                        ShowListView();
                    }

                }
                else if (_isStarView)
                {
                    data.AddRange(_starred);

                    if (data.Count == 0)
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

                    data.AddRange(_folders);
                    data.AddRange(_files);

                    if (data.Count == 0)
                    {
                        ShowEmptyFolderView("Folder is empty.");
                    }
                    else
                    {
                        ShowListView();

                        // Lazy loading is hooked up once _files reaches 25, the default page size,
                        // which means at least one full page came back. Example: 25 files from
                        // page one attach the handler; 12 files do not, so no further page is
                        // requested.
                        if (_files.Count >= 25 && !_loadMoreEventAttached)
                        {
                            VaultItemsListView.LoadMoreCommand += VaultItemsListView_LoadMoreCommand;
                            _loadMoreEventAttached = true;
                        }
                    }


                }

                ObservableCollection<ALRITRA.Core.Models.Vault.VaultItem> observableItems = new ObservableCollection<ALRITRA.Core.Models.Vault.VaultItem>(data);
                VaultItemsListView.ItemsSource = observableItems;

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Query for a root listing: no parent folder, first page of 25 items, sorted by name
        /// ascending.
        /// </summary>
        public ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam DefaultGetVaultItemsParam()
        {
            return new ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam()
            {
                ParentItemID = null,
                PageNumber = 1,
                PageSize = 25,
                SortColumn = "Name",
                SortDirection = "ASC"
            };
        }

        /// <summary>
        /// Fetches one page of files for this folder. With loadNextPage the page number advances
        /// first and the results are appended; without it _files is replaced by the page at the
        /// current PageNumber. A failed response undoes the advance and shows an alert; with no
        /// connection an alert is shown and the cached list redrawn.
        /// </summary>
        private async Task FetchVaultItemsAsync(bool loadNextPage = false)
        {
            try
            {
                if (Xamarin.Forms.DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {


                    if (loadNextPage)
                    {
                        // Example: after page 1 a scroll to the end asks for page 2; a server
                        // error sets PageNumber back to 1, so the next attempt asks for page 2
                        // again.
                        _getVaultItemsParam.PageNumber += 1;
                    }


                    var apiResposne = await _vaultApiService.GetFileItemsAsync(_getVaultItemsParam);

                    if (!apiResposne.Success)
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
                        // When lazy loading has already ended nothing is appended, but the list is
                        // still re-sorted and redrawn.
                        if (_canLoadMore)
                        {
                            // empty page - nothing left to lazy load
                            if (apiResposne.Value.Count == 0)
                            {
                                // PageNumber keeps the advanced value; a pull-to-refresh or
                                // FetchAppropriateListViewItems(true) resets it to 1 and allows
                                // paging again.
                                _canLoadMore = false;

                                // remove loadmorecommand listener
                                VaultItemsListView.LoadMoreCommand -= VaultItemsListView_LoadMoreCommand;
                                _loadMoreEventAttached = false;

                                // return so we don't update the list view (removes progress bar circle at bottom of list)
                                return;
                            }
                            else
                            {
                                // Appended pages arrive in server order and are merged into the
                                // client-side order by the sort below.
                                _files.AddRange(apiResposne.Value.ToList());

                            }


                        }
                    }
                    else
                    {
                        // A fresh load drops every page loaded before.
                        _files = apiResposne.Value.ToList();
                    }

                    // The whole list is re-sorted with the current column and direction, so
                    // appended pages fall into place instead of staying at the end.
                    _files = SortListByGVI(_files);
                    UpdateVaultNavigationPageListView();
                }
                else
                {
                    // notify no internet connection
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    UpdateVaultNavigationPageListView();
                    return;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
            }

        }

        /// <summary>
        /// Loads every subfolder of this folder in one request with no paging, drops trashed ones
        /// and sorts them. Without a connection it only redraws the cached list, with no alert.
        /// </summary>
        private async Task FetchFoldersAsync()
        {
            try
            {
                if (Xamarin.Forms.DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var apiResposne = await _vaultApiService.GetSubfoldersAsync(_getVaultItemsParam.ParentItemID);

                    if (!apiResposne.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                        return;
                    }

                    // The name ordering here is followed by SortListByGVI on the next line, which
                    // applies the page's chosen sort.
                    _folders = apiResposne.Value.Where(x => x.IsTrashed == false).OrderBy(x => x.Name).ToList();

                    _folders = SortListByGVI(_folders);
                    UpdateVaultNavigationPageListView();
                }
                else
                {
                    UpdateVaultNavigationPageListView();
                    return;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
            }

        }

        /// <summary>
        /// Fetches favorites under this page's query, drops trashed ones and sorts them, but does
        /// not redraw; SetupStarView does that. On a failed response or no connection _starred
        /// keeps its previous contents.
        /// </summary>
        private async Task FetchStarredItemsAsync()
        {
            try
            {
                if (Xamarin.Forms.DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var apiResponse = await _vaultApiService.GetStarredItemsAsync(_getVaultItemsParam);


                    if (!apiResponse.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                        return;
                    }

                    _starred = apiResponse.Value.Where(x => x.IsTrashed == false).ToList();

                    _starred = SortListByGVI(_starred);
                }
                else
                {
                    // notify no internet connection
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
        /// Loads every trashed item in one request, whatever folder _getVaultItemsParam points at,
        /// and stores them in _files.
        /// </summary>
        private async Task FetchTrashedVaultItemsAsync()
        {
            try
            {
                if (Xamarin.Forms.DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var apiResponse = await _vaultApiService.GetTrashedVaultItemsAsync();


                    if (!apiResponse.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                        return;
                    }

                    // order by folders then files
                    List<ALRITRA.Core.Models.Vault.VaultItem> trashedVaultItems = apiResponse.Value.OrderByDescending(x => x.IsFolder).ToList();

                    // Update UI... setup empty view
                    if (trashedVaultItems.Count == 0)
                    {
                        // An empty trash clears _files and refreshes the list, which shows the
                        // empty view and disables Delete All.
                        VaultItemsListView.IsVisible = false;
                        EmptyListViewLabel.IsVisible = true;
                        EmptyListViewLabel.Text = "Trash is empty.";
                        _files = new List<ALRITRA.Core.Models.Vault.VaultItem>();
                        UpdateVaultNavigationPageListView();
                        return;
                    }
                    else
                    {
                        // SortListByGVI reorders by the chosen sort and again puts folders ahead
                        // of files.
                        _files = new List<ALRITRA.Core.Models.Vault.VaultItem>(trashedVaultItems);
                        _files = SortListByGVI(_files);
                        UpdateVaultNavigationPageListView();
                    }
                }
                else
                {
                    // notify no internet connection
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
        }

        /*
        *
        * SEARCHING
        *
        */
        private async Task FetchSearchVaultItemsAsync(string searchTerm)
        {
            // Searches on the server, passing _isTrashView so the trash page searches trashed
            // items. Results are sorted into _searchResults without a redraw; on a failed response
            // or no connection the previous results remain.
            try
            {
                if (Xamarin.Forms.DependencyService.Get<Interfaces.IConnectivity>().HasInternetAccess())
                {
                    var apiResponse = await _vaultApiService.GetSearchVaultItemsAsync(searchTerm, _isTrashView);

                    if (!apiResponse.Success)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                        return;
                    }

                    // order by folders then files
                    _searchResults = apiResponse.Value.OrderByDescending(x => x.IsFolder).ToList();
                    _searchResults = SortListByGVI(_searchResults);

                }
                else
                {
                    // notify no internet connection
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    return;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Pressing return in the search box starts a search; blank or whitespace-only text is
        /// ignored and the current view stays.
        /// </summary>
        private async void SearchEntry_CompletedAsync(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
            {
                await SetupSearchView();
                UpdateVaultNavigationPageListView();
            }
        }

        /// <summary>
        /// Shows the clear button while the box holds any text.
        /// </summary>
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ClearSearch.IsVisible = e.NewTextValue.Length > 0 ? true : false;
        }

        /// <summary>
        /// Leaves search mode and empties the box; setting the text also raises
        /// SearchEntry_TextChanged, which hides the clear button too.
        /// </summary>
        private void RemoveSearchFiltering()
        {
            _isSearchView = false;
            SearchEntry.Text = "";
            ClearSearch.IsVisible = false;
        }

        /*
        *
        * SUBSCRIBED EVENTS
        * 
        */

        public async Task DownloadProgressAsync(object sender, float progress)
        {
            // Handles DownloadProgress messages: shows the download bar on the first update and
            // animates it linearly to the new value over 100 ms. ProgressTo takes a fraction, so
            // 0.5 fills half the bar; the bar stays visible afterwards.
            try
            {
                if (!DownloadButton.IsVisible)
                {
                    DownloadButton.IsVisible = true;
                }

                await DownloadProgressBar.ProgressTo(progress, 100, Easing.Linear);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Handles UploadComplete messages; a successful upload is recorded through
        /// _eventTrackingService in the background, while a failed one does nothing here.
        /// </summary>
        public void OnUploadComplete(object sender, bool success)
        {
            try
            {
                if (success)
                {
                    BackgroundTaskHelper.TryRun(() =>
                    {
                        _eventTrackingService.TrackItemUploaded();
                    });
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Picks the queued uploads that belong to this folder. Upload entries keep the parent id
        /// as a string: on folder 42 only entries whose ParentItemID is "42" match, and on the root
        /// page (no folder id) only entries whose ParentItemID equals string.Empty. Any error
        /// yields an empty list.
        /// </summary>
        private List<TPTempVaultUpload> FetchTempLocalFiles()
        {
            try
            {
                List<TPTempVaultUpload> tempLocalFiles;

                tempLocalFiles = App.VaultUploadManager.TempLocalFiles;

                if (_getVaultItemsParam.ParentItemID.HasValue)
                {
                    tempLocalFiles = tempLocalFiles.Where(x => x.ParentItemID == _getVaultItemsParam.ParentItemID.Value.ToString()).ToList();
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
        /// Handles UpdateUploadListView messages by redrawing the upload panel with the sender's
        /// refreshOnEmpty choice.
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

        private void TempLocalVaultItemListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        /// <summary>
        /// Clears the selection so upload rows never stay highlighted.
        /// </summary>
        private void TempLocalVaultItemListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Toggles the upload queue after a confirmation: a stopped queue is resumed with a short
        /// toast, a running one is paused, and either way the panel is redrawn so the Resume or
        /// Uploading control matches the new state.
        /// </summary>
        private async void ToggleUploadStatusGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (App.VaultUploadManager.Stopped)
            {
                var confirmed = await UserDialogs.Instance.ConfirmAsync("Resume Uploads?", okText: "Resume");

                if (confirmed)
                {
                    await App.VaultUploadManager.ResumeQueue();

                    ToastConfig toastConfig = new ToastConfig("Processing uploads");
                    toastConfig.BackgroundColor = (System.Drawing.Color)Xamarin.Forms.Color.FromHex("#000000");
                    toastConfig.MessageTextColor = (System.Drawing.Color)Xamarin.Forms.Color.FromHex("#FFFFFF");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.Duration = TimeSpan.FromSeconds(2);

                    Acr.UserDialogs.UserDialogs.Instance.Toast(toastConfig);

                    await UpdateUploadLayoutAsync(false);
                }

            }
            else
            {
                var confirmed = await UserDialogs.Instance.ConfirmAsync("Pause Uploads?");
                if (confirmed)
                {
                    App.VaultUploadManager.PauseQueue();
                    await UpdateUploadLayoutAsync(false);
                }
            }
        }

        /// <summary>
        /// Handles UpdateVaultItemList messages; param is ignored, and files are refetched at the
        /// current PageNumber, replacing _files.
        /// </summary>
        public async Task UpdateVaultItemListAsync(object sender, int param)
        {
            try
            {
                await FetchVaultItemsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Handles UpdateFolderList messages by reloading this folder's subfolders; param is
        /// ignored.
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
        /// Applies a change to one item sent by another screen. Outside the trash it touches only
        /// items whose parent is this folder: trashed ones are removed, others added when their
        /// ItemID is not listed yet. On the trash page it removes items flagged as deleted. The
        /// list is redrawn in every case.
        /// </summary>
        public void UpdateLocalVaultItem(object sender, ALRITRA.Core.Models.Vault.VaultItem vaultItem)
        {
            try
            {
                if (vaultItem.ParentItemID == _getVaultItemsParam.ParentItemID && !_isTrashView)
                {
                    // trashed vault item changes
                    if (vaultItem.IsTrashed)
                    {
                        if (vaultItem.IsFolder)
                        {
                            _folders = _folders.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                        }
                        else
                        {
                            _files = _files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                        }
                    }
                    // Folder changes
                    else if (vaultItem.IsFolder)
                    {
                        // A listed item is not replaced by the new object, and an added one goes
                        // at the end because nothing is re-sorted here. SingleOrDefault throws if
                        // the id is listed twice; the catch below reports that.
                        if (_folders.Where(x => x.ItemID == vaultItem.ItemID).SingleOrDefault() is null)
                        {
                            _folders.Add(vaultItem);
                        }
                    }
                    else // File changes
                    {
                        if (_files.Where(x => x.ItemID == vaultItem.ItemID).SingleOrDefault() is null)
                        {
                            _files.Add(vaultItem);
                        }
                    }
                }
                else if (_isTrashView && vaultItem.IsDeleted)
                {
                    // Items deleted from the trash are dropped by id; others reaching the trash
                    // page only trigger the redraw.
                    _files = _files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                }

                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Handles UpdateListViewSorting messages after the sort settings change. Lists held wholly
        /// in memory (search, favorites, trash, or a default listing whose pages have all loaded)
        /// are re-sorted locally; otherwise folders are re-sorted locally and files are fetched
        /// again from page one so the server applies the new order across pages.
        /// </summary>
        public async Task UpdateListViewSortingAsync(object sender, int param)
        {
            try
            {
                UpdateSortButtonLayout();

                if (_isSearchView || _isStarView || _isTrashView || !_canLoadMore)
                {
                    if (_isSearchView)
                    {
                        _searchResults = SortListByGVI(_searchResults);
                    }
                    else if (_isStarView)
                    {
                        _starred = SortListByGVI(_starred);
                    }
                    else if (_isTrashView)
                    {
                        _files = SortListByGVI(_files);
                    }
                    else
                    {
                        _folders = SortListByGVI(_folders);
                        _files = SortListByGVI(_files);
                    }

                    UpdateVaultNavigationPageListView();
                }
                // else default with can load more == true
                else if (_canLoadMore)
                {

                    _folders = SortListByGVI(_folders);

                    // Restarting at page one makes the refetch replace _files with the first page
                    // in the new order.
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
        /// Sorts by the page's column and direction, then stably by IsFolder descending, so folders
        /// come first and each group keeps the chosen order. Example, Name ASC with folder Gamma,
        /// file Beta, folder Alpha: by name Alpha, Beta, Gamma; then folders first gives Alpha,
        /// Gamma, Beta. An unknown column or direction returns the input list unchanged.
        /// </summary>
        public List<ALRITRA.Core.Models.Vault.VaultItem> SortListByGVI(List<ALRITRA.Core.Models.Vault.VaultItem> listToSort)
        {

            // Sorting... by name asc desc
            if (_getVaultItemsParam.SortColumn == "Name" && _getVaultItemsParam.SortDirection == "ASC")
            {
                listToSort = listToSort.OrderBy(x => x.Name).OrderByDescending(x => x.IsFolder).ToList();
            }
            else if (_getVaultItemsParam.SortColumn == "Name" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = listToSort.OrderByDescending(x => x.Name).OrderByDescending(x => x.IsFolder).ToList();
            }

            // Sorting... by date asc desc
            if (_getVaultItemsParam.SortColumn == "CreatedDate" && _getVaultItemsParam.SortDirection == "ASC")
            {
                listToSort = listToSort.OrderBy(x => x.CreatedDate).OrderByDescending(x => x.IsFolder).ToList();
            }
            else if (_getVaultItemsParam.SortColumn == "CreatedDate" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = listToSort.OrderByDescending(x => x.CreatedDate).OrderByDescending(x => x.IsFolder).ToList();
            }

            // Sorting... by filesize asc desc
            if (_getVaultItemsParam.SortColumn == "FileSize" && _getVaultItemsParam.SortDirection == "ASC")
            {
                listToSort = listToSort.OrderBy(x => x.FileSize).OrderByDescending(x => x.IsFolder).ToList();
            }
            else if (_getVaultItemsParam.SortColumn == "FileSize" && _getVaultItemsParam.SortDirection == "DESC")
            {
                listToSort = listToSort.OrderByDescending(x => x.FileSize).OrderByDescending(x => x.IsFolder).ToList();
            }

            return listToSort;
        }

        /// <summary>
        /// Handles MoveLocalVaultItem messages. On the trash page the item is always queued on the
        /// parent page and dropped from _files. On a folder page it is queued on the parent only
        /// when its parent id differs from this folder, and in both cases it is removed from this
        /// page's folder or file list.
        /// </summary>
        public void MoveLocalVaultItem(object sender, ALRITRA.Core.Models.Vault.VaultItem vaultItem)
        {
            try
            {
                // Remove moving vaultItem from trash
                if (_isTrashView)
                {
                    // Add to parent
                    if (_parentPage != null)
                    {
                        // The parent merges it on its next OnAppearing, or moves it to
                        // VaultItemsToRemove when it does not belong to the parent's folder.
                        _parentPage.VaultItemsToAdd.Add(vaultItem);
                    }

                    _files = _files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    UpdateVaultNavigationPageListView();
                }
                else
                {
                    // Add to parent folder
                    if (vaultItem.ParentItemID != _getVaultItemsParam.ParentItemID)
                    {
                        if (_parentPage != null)
                        {
                            // The item is handed one level up only; if the parent does not show
                            // its folder either, the parent's OnAppearing moves it to
                            // VaultItemsToRemove.
                            _parentPage.VaultItemsToAdd.Add(vaultItem);
                        }
                    }

                    if (vaultItem.IsFolder)
                    {
                        _folders = _folders.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }
                    else
                    {
                        _files = _files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }

                    UpdateVaultNavigationPageListView();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pushes a new trash page with this page as parent through Navigation.PushAsync, not the
        /// PushNavigationPage call used for folders; param is ignored.
        /// </summary>
        public async Task OpenTrashViewRootPageAsync(object sender, int param)
        {
            try
            {
                await Navigation.PushAsync(new VaultNavigationPage(this, isTrashView: true));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        /// <summary>
        /// Pushes the vault account info page; both arguments are ignored.
        /// </summary>
        public async Task OpenStoragePageAsync(object sender, int param)
        {
            try
            {
                await Navigation.PushAsync(new VaultAccountInfoPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
