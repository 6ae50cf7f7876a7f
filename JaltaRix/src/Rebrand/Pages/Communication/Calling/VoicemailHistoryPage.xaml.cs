/*
 * Lists voicemail entries in a paged, searchable collection view and enables the phone and video
 * call buttons according to the user's and the co-parent's calling settings. Fetches go through
 * GetVoicemails_Async, which fills ViewModel.Calls with one page of raw results.
 * ProcessViewModelData_Async then maps those into CallingLogItem entries in
 * VoicemailListViewSource, decides whether lazy loading stays on, and clears Calls again, so Calls
 * only carries data from a fetch to its processing. Scrolling near the end of the list,
 * pull-to-refresh, search and the disconnected view's refresh each route into the base page's
 * update or reset calls. OnAppearing reloads the permission flags and, once they load, refreshes
 * button enablement and a warning banner whose tap can open the calling settings page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers.Communication;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Microsoft.Extensions.DependencyInjection;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.Models.Calling;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class VoicemailHistoryPage : BaseSubPage<CallingHistoryPageViewModel>
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor; GetService returns null when
        /// the type is not registered, so later calls on it would throw inside their try blocks and
        /// only be reported.
        /// </summary>
        private readonly CallingApiService _callingApiService;
        private readonly CallingDataManager _callingDataManager;
        /// <summary>
        /// Created directly rather than resolved; its CoparentAllows flags are read by
        /// UpdateButtonAndWarningStates only after GetCoparentCallingSettings has reported a
        /// successful load.
        /// </summary>
        private CallingSetupManager _callingSetupManager = new CallingSetupManager();

        public VoicemailHistoryPage() : base(false, true)
        {
            // Services are resolved before InitializeComponent and InitPage runs last, so the
            // named XAML views exist when the loading state is applied; an exception here is only
            // reported and leaves the page partly built.
            try
            {
                _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
                _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();

                InitializeComponent();

                // Needs PageHeader and PageFooter, which exist only after InitializeComponent.
                AttachNavigation(PageHeader, PageFooter);

                InitPage();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }


        #region "OVERRIDE METHODS"

        protected override void InitPage()
        {
            // The loading view is shown first so it is visible while GetDataFromAPI runs.
            SetPageState(PageState.Loading);

            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            ViewModel = new CallingHistoryPageViewModel();
        }

        /// <summary>
        /// Each of the four state setters shows exactly one of LoadingView, ErrorView,
        /// DisconnectedView and FeatureView; header action icons stay visible only in the loading
        /// and loaded states.
        /// </summary>
        protected override void SetLoadingState()
        {
            PageHeader.ActionIconsVisible = true;
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            PageHeader.ActionIconsVisible = true;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetDisconnectedState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        /// <summary>
        /// The settings request is awaited before base.OnAppearing, so the base page's appearing
        /// logic runs after it; if loading returns false the buttons and banner keep their previous
        /// state.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                var loaded = await _callingSetupManager.GetCoparentCallingSettings();

                if (loaded)
                    UpdateButtonAndWarningStates();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Acts only once the page is Loaded: it stops the pull-to-refresh spinner and rebinds
        /// ItemsSource, which matters after a reset because the reset replaces the
        /// VoicemailListViewSource instance the view was bound to.
        /// </summary>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                if (PageState == PageState.Loaded)
                {
                    VoicemailCollectionViewRefresher.IsRefreshing = false;
                    VoicemailCollectionView.ItemsSource = ViewModel.VoicemailListViewSource;

                    DetermineView();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Binds the list only when nothing is bound yet, so an existing binding is left in place
        /// before the page is marked loaded.
        /// </summary>
        private void FillData()
        {
            if (VoicemailCollectionView.ItemsSource == null)
            {
                VoicemailCollectionView.ItemsSource = ViewModel.VoicemailListViewSource;
            }

            SetPageState(PageState.Loaded, true);
        }

        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await GetVoicemails_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                // The page number is advanced before fetching, so the request built in
                // GetVoicemails_Async asks for the next page.
                ViewModel.SetNextPage();

                return await GetVoicemails_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // ConfigureAwait(false) lets the rest of this method continue off the UI thread; that
            // is why the update and reset paths marshal collection changes to the main thread.
            await CallsCollectionView_UpdateItemSource(isUpdate, isReset).ConfigureAwait(false);

            CallsCollectionView_ShouldLazyLoad();

            // Emptying Calls after mapping keeps the same raw page from being mapped again on the
            // next processing pass.
            ViewModel.Calls.Clear();
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                SetPageState(PageState.Loading);

                // Paging is reset to the first page before refetching, so a reset lists from the
                // top with the current filter and search term.
                ViewModel.ResetPaging();
                return await GetVoicemails_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        #endregion

        public async Task<bool> GetVoicemails_Async()
        {
            try
            {
                // Cleared before the request, so a null or failed response leaves no stale page in
                // Calls for processing.
                ViewModel.Calls.Clear();

                var request = new GetCallsRequest
                {
                    Filter = ViewModel.Filter,
                    PageNumber = ViewModel.Page,
                    SearchTerm = ViewModel.SearchTerm,
                };

                ViewModel.GetCallsResult = await _callingApiService.GetVoicemailsAsync(request);

                // A null result returns false without touching Calls; a result with Success false
                // also returns false and adds nothing.
                if (ViewModel.GetCallsResult == null)
                    return false;

                if (ViewModel.GetCallsResult.Success)
                    ViewModel.Calls.AddRange(ViewModel.GetCallsResult.Calls);

                return ViewModel.GetCallsResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Fills Calls from CallingDataManager's unseen-voicemail result; a null result throws
        /// inside the try, which is reported and yields false.
        /// </summary>
        public async Task<bool> GetUnseenVoicemails_Async()
        {
            try
            {
                ViewModel.VoicemailListViewSource.Clear();

                ViewModel.GetCallsResult = await _callingDataManager.GetUnseenVoicemailsAsync();

                if (ViewModel.GetCallsResult.Success)
                    ViewModel.Calls.AddRange(ViewModel.GetCallsResult.Calls);

                return ViewModel.GetCallsResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Clearing SelectedItem at the end raises this handler again with an empty selection,
        /// which the Count check ignores; clearing also lets the same item be tapped twice in a
        /// row. A selected item that is not a CallingPageCollectionViewModel becomes null and
        /// throws, which is caught and reported.
        /// </summary>
        private async void VoicemailCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.CurrentSelection.Count == 0)
                    return;

                var castCall = e.CurrentSelection[0] as CallingPageCollectionViewModel;

                if (castCall.CallType == CallType.Voicemail)
                {
                    await PushPageAsync(new VideoCallDetailsPage(castCall.ItemID, castCall.CallType));
                    // Set after the details page push has been awaited, so the item is marked seen
                    // only when that navigation did not throw.
                    castCall.IsUnseen = false;
                }

                VoicemailCollectionView.SelectedItem = null;
            }
            catch (Exception err)
            {
                RaygunHelper.SendInBackground(err);
            }
        }

        #region CallsCollection Methods

        /// <summary>
        /// Update and reset mutate, and on reset replace, the bound collection, so they run on the
        /// main thread; a plain first load maps on the calling thread.
        /// </summary>
        private async Task CallsCollectionView_UpdateItemSource(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                if (isUpdate || isReset)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        if (isReset)
                            ViewModel.VoicemailListViewSource = new System.Collections.ObjectModel.ObservableCollection<CallingLogItem>();

                        await CallsCollectionView_MapAndInsert(isReset);
                    });
                }
                else
                {
                    await CallsCollectionView_MapAndInsert();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Each raw call is mapped to a CallingLogItem and only Voicemail entries are kept. On
        /// reset the collection is new, so every item is inserted without the duplicate check;
        /// otherwise Contains, which uses CallingLogItem's equality, skips items already in the
        /// list.
        /// </summary>
        private async Task CallsCollectionView_MapAndInsert(bool isReset = false)
        {
            try
            {
                foreach (var call in ViewModel.Calls)
                {
                    var convertedCall = App.Mapper.Map<CallingLogItem>(call);

                    if (convertedCall.CallType == CallType.Voicemail)
                    {
                        if (isReset)
                        {
                            await FillAndInsertCallingData(convertedCall);
                        }
                        else if (!ViewModel.VoicemailListViewSource.Contains(convertedCall))
                        {
                            await FillAndInsertCallingData(convertedCall);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Applies the missed flags, fills display values and sets the unseen flag for the current
        /// user before adding; a failure here skips only this item, because the exception is caught
        /// locally and the mapping loop carries on.
        /// </summary>
        private Task FillAndInsertCallingData(CallingLogItem convertedCall)
        {
            try
            {
                convertedCall.SetMissedFlags(AppSettings.UserID);
                convertedCall.FillItemValues();
                convertedCall.SetVoicemailIsUnseen(AppSettings.UserID);
                ViewModel.VoicemailListViewSource.Add(convertedCall);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            // Returns a completed task, so callers can await it although all the work is
            // synchronous.
            return Task.CompletedTask;
        }

        private void CallsCollectionView_ShouldLazyLoad()
        {
            try
            {
                // Compares the whole list's size with PAGE_SIZE: if PAGE_SIZE were 20 and a fresh
                // list received 12 voicemails, 12 < 20 and lazy loading is switched off; with 20
                // or more it stays on.
                if (ViewModel.VoicemailListViewSource.Count < CallingHistoryPageViewModel.PAGE_SIZE)
                {
                    CallsCollectionView_DisableLazyLoading();
                }
                else
                {
                    CallsCollectionView_EnableLazyLoading();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void CallsCollectionView_EnableLazyLoading()
        {
            try
            {
                // CanLoadMore is the gate the threshold handler checks, and it is set true here
                // only after a processing pass.
                ViewModel.CanLoadMore = true;

                // LoadMoreEventAttached is kept on the view model so the handler is subscribed
                // once; a second subscription would start two loads per threshold event.
                if (!ViewModel.LoadMoreEventAttached)
                {
                    VoicemailCollectionView.RemainingItemsThresholdReached += CallsCollectionView_RemainingItemsThresholdReached;
                    ViewModel.LoadMoreEventAttached = true;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void CallsCollectionView_DisableLazyLoading()
        {
            try
            {
                ViewModel.CanLoadMore = false;
                // Only detaches when the flag says the handler is attached, keeping the flag and
                // the real subscription in step.
                if (ViewModel.LoadMoreEventAttached)
                {
                    VoicemailCollectionView.RemainingItemsThresholdReached -= CallsCollectionView_RemainingItemsThresholdReached;
                    ViewModel.LoadMoreEventAttached = false;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void CallsCollectionView_RemainingItemsThresholdReached(object sender, EventArgs e)
        {
            try
            {
                // CanLoadMore is cleared before loading, so threshold events raised while the next
                // page is fetched start no extra loads until ShouldLazyLoad enables it again.
                if (ViewModel.CanLoadMore)
                {
                    ViewModel.CanLoadMore = false;
                    UpdateViewModelData();
                }
            }
            catch (Exception err)
            {
                RaygunHelper.SendInBackground(err);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Pull-to-refresh resets to the first page; the refresh spinner is stopped in
        /// SetOrUpdatePage_UI once the page is Loaded.
        /// </summary>
        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                ResetViewModelData();
            }
            catch (Exception err)
            {
                RaygunHelper.SendInBackground(err);
            }
        }

        #endregion

        #region Call Permissions

        private void UpdateButtonAndWarningStates()
        {
            try
            {
                // A null setting counts as not allowed, as does a missing PhoneInfo.
                bool userAllowsVideoCalling = UserData.AllowsVideoCalls.HasValue && UserData.AllowsVideoCalls.Value;
                bool userAllowsCallingFromUser = UserData.PhoneInfo != null && UserData.PhoneInfo.AllowCallsFromMatchedUser.HasValue && UserData.PhoneInfo.AllowCallsFromMatchedUser.Value;

                SetPhoneCallButtonState(_callingSetupManager.CoparentAllowsPhoneCalls && userAllowsCallingFromUser);

                SetVideoCallButtonState(_callingSetupManager.CoparentAllowsVideoCalls && userAllowsVideoCalling);

                // The user's own settings are checked before the co-parent's, so when both block
                // something the user's message is shown, with a chevron that opens settings.
                // Co-parent messages get no chevron and a fixed height. For example, a user
                // allowing both with a co-parent allowing phone only reaches the
                // CoparentDisabledVideoCalling branch.
                if (_callingSetupManager.CoparentAllowsPhoneCalls && userAllowsCallingFromUser && _callingSetupManager.CoparentAllowsVideoCalls && userAllowsVideoCalling)
                    ShowWarningMessage(false, string.Empty);
                else if (!userAllowsCallingFromUser && !userAllowsVideoCalling)
                    ShowWarningMessage(true, AppResources.CallHistoryUserDisabledCalling, true);
                else if (userAllowsCallingFromUser && !userAllowsVideoCalling)
                    ShowWarningMessage(true, AppResources.CallHistoryUserDisabledVideoCalling, true);
                else if (!userAllowsCallingFromUser && userAllowsVideoCalling)
                    ShowWarningMessage(true, AppResources.CallHistoryUserDisabledPhoneCalling, true);
                else if (!_callingSetupManager.CoparentAllowsPhoneCalls && !_callingSetupManager.CoparentAllowsVideoCalls)
                    ShowWarningMessage(true, AppResources.CallHistoryCoparentDisabledCalling, false, true);
                else if (_callingSetupManager.CoparentAllowsPhoneCalls && !_callingSetupManager.CoparentAllowsVideoCalls)
                    ShowWarningMessage(true, AppResources.CallHistoryCoparentDisabledVideoCalling, false, true);
                else if (!_callingSetupManager.CoparentAllowsPhoneCalls && _callingSetupManager.CoparentAllowsVideoCalls)
                    ShowWarningMessage(true, AppResources.CallHistoryCoparentDisabledPhoneCalling, false, true);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void ShowWarningMessage(bool show, string text, bool navigateToSettings = false, bool setStaticHeight = false)
        {
            // Marshalled to the main thread because the caller may run after an await off the UI
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                lblPermissionsNotification.IsVisible = show;

                lblPermissionsNotification.Text = text;

                lblPermissionsNotification.ShowChevron = navigateToSettings;

                // -1 is Xamarin.Forms' default HeightRequest, letting the frame size to its text
                // when no fixed height is wanted.
                lblPermissionsNotification.FrameControl.HeightRequest = setStaticHeight ? 40 : -1;

                // The handler is removed before the conditional add, so repeated calls leave at
                // most one subscription and banners without a chevron do not navigate.
                lblPermissionsNotification.OnTapped -= NavigateToSettings;

                if (navigateToSettings)
                    lblPermissionsNotification.OnTapped += NavigateToSettings;
            });
        }

        private void SetPhoneCallButtonState(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                btnPhoneCall.IsEnabled = enabled;
            });
        }

        private void SetVideoCallButtonState(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                btnVideoCall.IsEnabled = enabled;
            });
        }

        #endregion

        #region Page Views

        /// <summary>
        /// An empty list shows the no-voicemails view unless a search is active, where the
        /// empty-search view is shown instead; a non-empty list hides both.
        /// </summary>
        private void DetermineView()
        {
            if (ViewModel.VoicemailListViewSource.Count == 0)
            {
                if (!ViewModel.SearchActive)
                {
                    SetNoCallsViewIsVisible(true);
                }
                else
                {
                    SetEmptyResultsViewIsVisible(true);
                }
            }
            else
            {
                SetNoCallsViewIsVisible(false);
                SetEmptyResultsViewIsVisible(false);
            }
        }

        private void SetNoConnectionViewIsVisible(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
           {
               try
               {
                   SetDisconnectedState();
               }
               catch (Exception e)
               {
                   RaygunHelper.SendInBackground(e);
               }
           });
        }

        private void SetEmptyResultsViewIsVisible(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
           {
               try
               {
                   EmptySearchResultsView.IsVisible = isVisible;
                   // The search term is echoed only when the empty-results view is shown and a
                   // term exists; otherwise the label is blanked.
                   lblSearchTerm.Text = isVisible && !string.IsNullOrEmpty(ViewModel.SearchTerm) ? ViewModel.SearchTerm : string.Empty;
               }
               catch (Exception e)
               {
                   RaygunHelper.SendInBackground(e);
               }
           });
        }

        private void SetNoCallsViewIsVisible(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
           {
               try
               {
                   NoVoicemailsView.IsVisible = isVisible;
                   // The no-voicemails view and the list view are kept mutually exclusive.
                   VoicemailsView.IsVisible = !isVisible;
               }
               catch (Exception e)
               {
                   RaygunHelper.SendInBackground(e);
               }
           });
        }

        #endregion

        #region Search Filtering

        private void SearchBar_OnSearchEntryComplete(string searchTerm)
        {
            try
            {
                // The term is stored as typed, but a whitespace-only term leaves search marked
                // inactive; either way the list is reset and refetched.
                ViewModel.SearchTerm = searchTerm;
                ToggleSearchFiltering(!string.IsNullOrWhiteSpace(searchTerm));
            }
            catch (Exception err)
            {
                RaygunHelper.SendInBackground(err);
            }
        }

        private void ToggleSearchFiltering(bool searchEnabled)
        {
            try
            {
                ViewModel.SearchActive = searchEnabled;
                ResetViewModelData();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SearchEntry_OnSearchClear()
        {
            // The term is emptied before the reset so the refetch sends no search term.
            ViewModel.SearchTerm = string.Empty;
            ToggleSearchFiltering(false);
        }

        #endregion

        #region NavHeader Event Handlers

        private async void NavigateToSettings()
        {
            var page = new CallingSettingsPage();

            // Each navigation creates a new settings page with its own subscription, so closing it
            // reruns OnAppearing and reloads the permission flags and banner.
            page.Disappearing += CallSettingsDisappearing;

            await PushPageAsync(page);
        }

        private void CallSettingsDisappearing(object sender, EventArgs e)
        {
            // Calling OnAppearing directly also repeats base.OnAppearing along with the settings
            // reload.
            OnAppearing();
        }

        private async void NavHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        private void NavHeader_SettingsIconClicked(object sender, EventArgs e)
        {
            NavigateToSettings();
        }

        #endregion

        #region Button Handlers

        private async void btnStartVideoCall_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A subscription tier below 2 shows the upgrade popup instead of opening the
                // start-call page; a null ActiveSubscription throws and is only reported.
                if (UserData.ActiveSubscription.Tier < 2)
                {
                    var popup = new UpgradePlanPopup();
                    await ShowPopupPageAsync(popup);
                }
                else
                {
                    await PushPageAsync(new StartCallPage(CallType.Video));
                }


            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void btnStartPhoneCall_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (UserData.ActiveSubscription.Tier < 2)
                {
                    var popup = new UpgradePlanPopup();
                    await ShowPopupPageAsync(popup);
                }
                else
                {
                    await PushPageAsync(new StartCallPage(CallType.Standard));
                }
            }
            catch (Exception err)
            {
                RaygunHelper.SendInBackground(err);
            }
        }

        private void DisconnectedView_RefreshEvent(object sender, EventArgs e)
        {
            // Retrying from the disconnected view takes the same full reset path as
            // pull-to-refresh.
            ResetViewModelData();
        }

        #endregion
    }
}
