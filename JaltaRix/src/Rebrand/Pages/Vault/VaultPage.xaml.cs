/*
 * Shows the vault's item list in root, folder, trash, search or starred mode, and switches between
 * loading, loaded, welcome, disconnected and error layouts by toggling each view's IsVisible. Each
 * constructor resolves the API, config and media-picker services, fills the view model's paging
 * parameter (and, for child pages, the parent page and folder context), then calls InitPage, which
 * shows Loading and starts the fetch. SetOrUpdatePage_UI then shows either the welcome screen or
 * the matching trash or upload layout, folder header, sort label, storage figure and navigation
 * list. MessagingCenter messages keyed by string, sent with an Application sender, drive list
 * refreshes, uploads, local item moves and sorting. Exceptions are reported through RaygunHelper
 * and not rethrown.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Vault;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Enums;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using VaultItem = ALRITRA.Core.Models.Vault.VaultItem;

namespace JaltaRix.Rebrand.Pages.Vault
{
    public partial class VaultPage : BasePage<VaultPageViewModel>
    {
        public bool RefreshParent;

        private readonly VaultApiService _vaultApiService;
        private readonly AzureAppConfigManager _azureAppConfigManager;

        /// <summary>
        /// Obtained from Xamarin's DependencyService, unlike the two fields above, which come from
        /// Startup.ServiceProvider; unlike them it is not readonly.
        /// </summary>
        private IVaultMultiMediaPickerService _vaultMediaPicker;

        #region Vault Page

        /// <summary>
        /// Root vault page: no parent and no current folder, so ShowFolderView does nothing and the
        /// nav header's info icon is shown once loaded.
        /// </summary>
        public VaultPage() : base(true, true, true)
        {
            // Every constructor wraps its whole body in one try, so a failure in service lookup or
            // InitializeComponent is only reported and InitPage is never reached, leaving the page
            // unloaded.
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                _azureAppConfigManager = Startup.ServiceProvider.GetService<AzureAppConfigManager>();
                _vaultMediaPicker = DependencyService.Get<IVaultMultiMediaPickerService>();
                InitializeComponent();
                // default
                ViewModel.VaultItemsPageParam = DefaultGetVaultItemsParam();
                // VaultItemsPageParam must be set before InitPage, because the fetch and
                // UpdateSortingLabelAndIcon read its page number, sort column and direction.
                InitPage();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Child page for one folder: keeps a reference to the calling page and reuses the caller's
        /// paging parameter object, so the current sort column and direction carry into the folder.
        /// </summary>
        public VaultPage(VaultPage parent, VaultItemsParam vaultItemsParam, VaultItem folderItem) : base(true, true, true)
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                _azureAppConfigManager = Startup.ServiceProvider.GetService<AzureAppConfigManager>();
                _vaultMediaPicker = DependencyService.Get<IVaultMultiMediaPickerService>();
                InitializeComponent();
                // parent page
                ViewModel.ParentPage = parent;
                // current folder item
                ViewModel.CurrentFolder = folderItem;
                // folderItem must not be null: a null folder throws here, the catch reports it,
                // and InitPage is skipped.
                ViewModel.ParentItemID = folderItem.ItemID;
                // passed in vault items page param
                ViewModel.VaultItemsPageParam = vaultItemsParam;
                // Paging restarts at the first page for the new folder, whatever page the parent
                // list had reached.
                ViewModel.VaultItemsPageParam.PageNumber = 1;

                InitPage();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // Trash Constructor
        public VaultPage(VaultPage parent, bool isTrashView = true) : base(true, true, true)
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                _azureAppConfigManager = Startup.ServiceProvider.GetService<AzureAppConfigManager>();
                _vaultMediaPicker = DependencyService.Get<IVaultMultiMediaPickerService>();
                InitializeComponent();
                // parent page
                ViewModel.ParentPage = parent;
                // default
                ViewModel.VaultItemsPageParam = DefaultGetVaultItemsParam();
                InitPage();
                // Trash mode is applied after InitPage has started loading; SetOrUpdatePage_UI
                // calls SetupTrashView again whenever IsTrashView is true, so the trash header and
                // icons are reapplied after data arrives.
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

        protected override void InitViewModel()
        {
            // Each page instance gets its own view model; pages are linked only through ParentPage
            // and, for folders, the shared paging parameter object.
            ViewModel = new VaultPageViewModel();
        }

        /// <summary>
        /// Each state method below makes exactly one of the five top-level views (LoadingView,
        /// ErrorView, DisconnectedView, WelcomeView, FeatureView) visible.
        /// </summary>
        protected override void SetLoadingState()
        {
            NavHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        /// <summary>
        /// Unlike the other states, this leaves NavHeader.ActionIconsVisible alone; ShowFolderView,
        /// ShowListView and ShowEmptyListView decide it afterwards.
        /// </summary>
        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = true;
            // The info icon is shown only at the vault root; any open folder hides it.
            NavHeader.InfoIconIsVisible = ViewModel.CurrentFolder == null;
        }

        protected override void SetWelcomeState()
        {
            NavHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = true;
            // The welcome video source is set only when the welcome view is shown.
            WelcomeView.SetVideoSource();
            FeatureView.IsVisible = false;
            NavHeader.InfoIconIsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            NavHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            NavHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        #endregion

        #region messaging centre

        /// <summary>
        /// Trash pages skip the upload, folder-list, item-list, upload-view and open-trash messages
        /// and subscribe only to local move, local update and sorting. Message names and type
        /// arguments must match those in UnsubscribeFromEvents exactly, or a handler stays
        /// registered.
        /// </summary>
        public override void SubscribeToEvents()
        {
            if (ViewModel.IsTrashView == false)
            {
                MessagingCenter.Subscribe<Application, bool>(this, "UploadComplete", async (sender, progress) =>
                {
                    await OnUploadComplete(sender, progress);
                });
                
                MessagingCenter.Subscribe<Application, int>(this, "UpdateFolderList", async (sender, param) =>
                {
                    await UpdateFolderListAsync(sender, param);
                });

                MessagingCenter.Subscribe<Application, int>(this, "UpdateVaultItemList", async (sender, param) =>
                {
                    await UpdateVaultItemListAsync(sender, param);
                });

                // UpdateUploadListView
                MessagingCenter.Subscribe<Application, bool>(this, "UpdateUploadListView", async (sender, refreshOnEmpty) =>
                {
                    await UpdateUploadListViewAsync(sender, refreshOnEmpty);
                });

                MessagingCenter.Subscribe<Application, int>(this, "OpenTrashViewRootPage", async (sender, param) =>
                {
                    await OpenTrashViewRootPageAsync(sender, param);
                });
            }

            // move local item
            MessagingCenter.Subscribe<Application, VaultItem>(this, "MoveLocalVaultItem", (sender, itemId) =>
            {
                MoveLocalVaultItem(sender, itemId);
            });
            
            MessagingCenter.Subscribe<Application, VaultItem>(this, "UpdateLocalVaultItem", (sender, vaultItem) =>
            {
                UpdateLocalVaultItem(sender, vaultItem);
            });

            MessagingCenter.Subscribe<Application, int>(this, "UpdateListViewSorting", (sender, param) =>
            {
                UpdateListViewSortingAsync(sender, param);
            });

            base.SubscribeToEvents();
        }

        public override void UnsubscribeFromEvents()
        {
            // This branch reads IsTrashView as it is at call time, which must match its value when
            // SubscribeToEvents ran for the two methods to pair up.
            if (ViewModel.IsTrashView == false)
            {
                MessagingCenter.Unsubscribe<Application, bool>(this, "UploadComplete");
                MessagingCenter.Unsubscribe<Application, int>(this, "UpdateFolderList");
                MessagingCenter.Unsubscribe<Application, int>(this, "UpdateVaultItemList");
                MessagingCenter.Unsubscribe<Application, bool>(this, "UpdateUploadListView");
                MessagingCenter.Unsubscribe<Application, int>(this, "OpenTrashViewRootPage");
            }

            MessagingCenter.Unsubscribe<Application, VaultItem>(this, "MoveLocalVaultItem");
            MessagingCenter.Unsubscribe<Application, VaultItem>(this, "UpdateLocalVaultItem");
            MessagingCenter.Unsubscribe<Application, int>(this, "UpdateListViewSorting");

            base.UnsubscribeFromEvents();
        }

        #endregion

        #region page events

        /// <summary>
        /// The Loading state is set before the fetch starts, so the spinner shows even if
        /// GetDataFromAPI throws and only reaches the catch below.
        /// </summary>
        protected override void InitPage()
        {
            try
            {
                // get vault items data
                SetPageState(PageState.Loading);
                // get data
                GetDataFromAPI();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// An exception is turned into false, so callers see it the same way as a fetch that
        /// reported failure.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchVaultData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as the fetch above, but delegates to ResetVaultData; exceptions become
        /// false.
        /// </summary>
        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return await ResetVaultData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// async void: exceptions thrown after an await are still caught by the try below, since
        /// they surface inside this method.
        /// </summary>
        public override async void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // Until the vault welcome has been viewed, the page stays on the welcome state and
                // none of the list, sorting or storage updates below run.
                if (!AppSettings.HasViewedVaultWelcome)
                {
                    SetPageState(PageState.Welcome);
                    return;
                }

                if (ViewModel.IsTrashView)
                {
                    SetupTrashView();
                }
                else
                {
                    // Only non-trash pages show pending uploads; trash pages instead reapply the
                    // trash setup.
                    await UpdateUploadLayoutAsync();
                }

                if (ViewModel.CurrentFolder != null)
                {
                    ShowFolderView(ViewModel.CurrentFolder);
                }

                UpdateSortingLabelAndIcon();

                UpdateVaultStorageRemaining();

                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Picks the sort icon from the direction and the label text from column plus direction.
        /// For example, SortColumn CreatedDate with direction DESC gives the descending icon and
        /// the VaultSortByPopoverNewest text.
        /// </summary>
        private void UpdateSortingLabelAndIcon()
        {
            var sortingInfo = string.Empty;
            var isSortingAsc = ViewModel.VaultItemsPageParam.SortDirection == SortDirectionEnum.ASC;

            ActionBar.ActionItem3ResourceId =
                isSortingAsc ? "sorting-ascending-purple.svg" : "sorting-descending-purple.svg";

            switch (ViewModel.VaultItemsPageParam.SortColumn)
            {
                case SortColumnEnum.Name:
                    sortingInfo = isSortingAsc
                        ? AppResources.VaultSortByPopoverNameAsc
                        : AppResources.VaultSortByPopoverNameDesc;
                    break;
                case SortColumnEnum.CreatedDate:
                    sortingInfo = isSortingAsc
                        ? AppResources.VaultSortByPopoverOldest
                        : AppResources.VaultSortByPopoverNewest;
                    break;
                case SortColumnEnum.FileSize:
                    sortingInfo = isSortingAsc
                        ? AppResources.VaultSortByPopoverFileSizeAscending
                        : AppResources.VaultSortByPopoverFileSizeDescending;
                    break;
            }

            // A sort column other than Name, CreatedDate or FileSize leaves sortingInfo empty,
            // which hides the whole sort-by row while the icon still reflects the direction.
            SortByLayout.IsVisible = !string.IsNullOrEmpty(sortingInfo);
            lblSortingText.Text = sortingInfo;
        }

        #endregion

        #region api calls

        private async Task GetVaultAccountQuotaInfoAsync()
        {
            try
            {
                var apiResult = await _vaultApiService.GetVaultAccountQuotaInfoAsync();
                // On an unsuccessful result, any QuotaInfo already held is kept as it was.
                if (!apiResult.Success)
                    return;

                ViewModel.QuotaInfo = apiResult.Value;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
        #region page functions

        /// <summary>
        /// Full-page refresh: hides everything behind LoadingView before resetting data.
        /// </summary>
        private void RefreshPage()
        {
            SetPageState(PageState.Loading);
            ResetViewModelData();
        }

        /// <summary>
        /// Lighter refresh: only the list area shows loading while the rest of the page stays
        /// visible.
        /// </summary>
        private void RefreshPageListView()
        {
            SetVaultListLoading();
            ResetViewModelData();
        }

        private void ShowFolderView(VaultItem folderItem)
        {
            // Both the view model's CurrentFolder and the argument must be non-null; otherwise the
            // page keeps its root-level header and layout.
            if (ViewModel.CurrentFolder != null && folderItem != null)
            {
                try
                {
                    UpdateFolderViewDetails(folderItem);
                    NavHeader.ActionIconsVisible = true;
                    FolderLayout.IsVisible = true;
                    NavHeader.BackButtonIsVisible = true;
                    VaultListItemsHeader.IsVisible = false;

                    // Date and time follow the current culture's short patterns, while the
                    // surrounding "Created on ... at ..." text is fixed.
                    var cDate = folderItem.CreatedDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? string.Empty);
                    var cTime = folderItem.CreatedDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern ?? string.Empty);

                    lblFolderCreatedDate.Text = $"Created on {cDate} at {cTime}";

                    NavHeader.Title = AppResources.VaultFolderHeader;
                    NavHeader.InfoIconIsVisible = false;
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }
        }

        #endregion

        #region list view updates

        private void UpdateFolderViewDetails(VaultItem folderItem)
        {
            try
            {
                if (folderItem != null)
                {
                    lblFolderName.Text = folderItem.Name;
                    lblFolderDescription.Text = folderItem.Description;
                    // The description label is hidden when the folder has no description, rather
                    // than shown blank.
                    lblFolderDescription.IsVisible = !string.IsNullOrEmpty(folderItem.Description);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Three empty states: trash shows the trash-empty layout, a folder shows the empty-list
        /// layout, and the root shows NoFilesView. Action icons appear only for a folder, and the
        /// action buttons only outside trash.
        /// </summary>
        private void ShowEmptyListView(bool isFolderView = false)
        {
            NavHeader.ActionIconsVisible = isFolderView;
            VaultItemsListLoadingLayout.IsVisible = false;
            VaultItemsEmptySearchLayout.IsVisible = false;
            VaultActionButtonLayout.IsVisible = !ViewModel.IsTrashView;
            VaultListItemsHeader.IsVisible = isFolderView == false;
            VaultItemsListLayout.IsVisible = false;

            if (ViewModel.IsTrashView)
            {
                NoFilesView.IsVisible = false;
                VaultTrashEmptyLayout.IsVisible = true;
                VaultUploadListLayout.IsVisible = false;
                VaultTrashActionButtonLayout.IsVisible = false;
            }
            else
            {
                if (isFolderView)
                {
                    VaultItemsListLayout.IsVisible = false;
                    VaultItemsEmptyList.IsVisible = true;
                    NoFilesView.IsVisible = false;
                }
                else
                {
                    VaultItemsEmptyList.IsVisible = false;
                    NoFilesView.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// isEmpty swaps the result list for the empty-search layout. In star view no keyword is
        /// shown and the prefix text switches to the starred-results message.
        /// </summary>
        private void ShowSearchView(bool isEmpty)
        {
            VaultListItemsHeader.IsVisible = true;
            VaultItemsListLayout.IsVisible = !isEmpty;
            VaultItemsEmptySearchLayout.IsVisible = isEmpty;
            VaultItemsEmptyList.IsVisible = false;

            LabelSearchKeyword.Text = ViewModel.IsStarView ? string.Empty : ViewModel.SearchTerm;

            LabelSearchKeywordPrefix.Text = ViewModel.IsStarView
                ? AppResources.VaultEmptyStarViewResults
                : AppResources.VaultEmptySearchResults;

            VaultActionButtonLayout.IsVisible = !ViewModel.IsTrashView;
        }

        /// <summary>
        /// The layout changes are posted to the main thread, so this can be called from the
        /// background continuations of the fetch code.
        /// </summary>
        private void ShowListView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                NavHeader.ActionIconsVisible = ViewModel.CurrentFolder != null;
                VaultItemsEmptySearchLayout.IsVisible = false;
                VaultListItemsHeader.IsVisible = ViewModel.CurrentFolder == null;
                VaultItemsListLoadingLayout.IsVisible = false;
                VaultItemsListLayout.IsVisible = true;
                VaultItemsLayout.IsVisible = true;
                VaultItemsEmptyList.IsVisible = false;
                VaultTrashEmptyLayout.IsVisible = false;
                NoFilesView.IsVisible = false;
                VaultActionButtonLayout.IsVisible = !ViewModel.IsTrashView;
                VaultTrashActionButtonLayout.IsVisible = ViewModel.IsTrashView;
                // The upload list appears only outside trash and only while the upload manager
                // still holds temporary local files.
                VaultUploadListLayout.IsVisible = !ViewModel.IsTrashView && App.VaultUploadManager.TempLocalFiles.Count > 0;
            });
        }

        private void SetupDefaultView()
        {
            try
            {
                // Clears both star and search flags before removing the filter, so the navigation
                // list is rebuilt in plain list mode.
                ViewModel.IsStarView = false;
                ViewModel.IsSearchView = false;
                RemoveSearchFiltering();
                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Sets search mode before fetching, so the results are stored under the search flags; the
        /// fetch result is passed back unchanged.
        /// </summary>
        private async Task<bool> SetupSearchView()
        {
            ViewModel.IsStarView = false;
            ViewModel.IsSearchView = true;

            var res = await FetchSearchVaultItemsAsync(ViewModel.SearchTerm);

            UpdateVaultNavigationPageListView();

            return res;
        }

        /// <summary>
        /// Star and search modes are exclusive; the search filter is removed after the starred
        /// fetch, not before.
        /// </summary>
        private async Task<bool> SetupStarView()
        {
            ViewModel.IsStarView = true;
            ViewModel.IsSearchView = false;

            var res = await FetchStarredItemsAsync();

            RemoveSearchFiltering();

            return res;
        }


        private void SetupTrashView()
        {
            // Turns the page into the trash list: trash header text and delete icon, star mode
            // off, back button shown, then the sort label and navigation list are refreshed for
            // trash.
            VaultFileListHeader.Text = AppResources.VaultTrashListHeader;
            ActionBar.ActionItem2ResourceId = "icons-fa-purple-delete-series-filled.svg";
            ViewModel.IsTrashView = true;
            ViewModel.IsStarView = false;
            NavHeader.BackButtonIsVisible = true;
            // SetupTrashView runs from the trash constructor and again from SetOrUpdatePage_UI
            // whenever IsTrashView is set, so the handler is detached before it is attached and
            // the back button fires RemovePage once per tap.
            NavHeader.BackButtonEvent -= NavHeader_BackButtonClickedAsync;
            NavHeader.BackButtonEvent += NavHeader_BackButtonClickedAsync;
            UpdateSortingLabelAndIcon();
            UpdateVaultNavigationPageListView();
        }
        
        /// <summary>
        /// Back from trash removes this page instead of going up a folder.
        /// </summary>
        private void NavHeader_BackButtonClickedAsync(object sender, EventArgs e)
        {
            RemovePage();
        }

        #endregion
    }
}
