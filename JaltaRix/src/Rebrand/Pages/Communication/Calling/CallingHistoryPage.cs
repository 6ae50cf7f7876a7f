/*
 * Drives the call-history screen: it shows one of several page states, loads calls and unseen
 * voicemails from the API, and turns them into list rows with the call and permission controls.
 * GetViewModelDataFromApi_Async, UpdateViewModelDataFromApi_Async and
 * ResetViewModelDataFromApi_Async each fill ViewModel.Calls with one page of calls followed by the
 * unseen voicemails. ProcessViewModelData_Async maps those entries into CallingLogItem rows, sorts
 * them into ListViewSource or VoicemailListViewSource, and then empties Calls. SetOrUpdatePage_UI
 * then binds the call list. It also sets the phone and video buttons and the warning banner from
 * the user's and the co-parent's permissions, and picks the no-calls or empty-results view. UI
 * changes are sent to the main thread because some of this work can run off it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Models.Calling;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using RefreshView = Xamarin.Forms.RefreshView;
using CollectionView = Xamarin.Forms.CollectionView;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.DTOs.Calling.Results;
using ALRITRA.Core.Models.Calling;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
        /// <summary>
        /// These four services are resolved from Startup.ServiceProvider in the constructor.
        /// GetService returns null for a type that is not registered.
        /// </summary>
        readonly VideoCallingApiService _videoCallingApiService;
        readonly CallingApiService _callingApiService;
        readonly UserDataManager _userDataManager;
        readonly CallingDataManager _callingDataManager;
        /// <summary>
        /// This manager is created per page instead of being resolved from the container. The
        /// co-parent permission flags read in UpdateButtonAndWarningStates therefore come from this
        /// instance's own earlier calls.
        /// </summary>
        readonly CallingSetupManager _callingSetupManager = new CallingSetupManager();

        /// <summary>
        /// Read together with ViewModel.SearchActive. It chooses between the no-calls view and the
        /// empty-results view, and decides which filter wording the empty-results labels show.
        /// </summary>
        bool FilterActive;

        public CallingHistoryPage() : base(false, true, true)
        {
            // Services are resolved before InitializeComponent. Any exception from either step is
            // reported and swallowed, so construction still completes.
            try
            {
                _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
                _videoCallingApiService = Startup.ServiceProvider.GetService<VideoCallingApiService>();
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();

                InitializeComponent();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void InitPage()
        {
            // Loading is shown first, so the page has a visible state while GetDataFromAPI runs. A
            // user who has not yet seen the calling welcome gets the Welcome state instead, and no
            // data is requested.
            SetPageState(PageState.Loading, true);

            if (AppSettings.HasViewedCallingWelcome)
            {
                GetDataFromAPI();
            }
            else
            {
                SetPageState(PageState.Welcome, true);
            }
        }

        protected override void InitViewModel()
        {
            ViewModel = new CallingHistoryPageViewModel();
        }

        protected override void SetLoadingState()
        {
            // Each Set*State method sets every content view. Exactly one of LoadingView,
            // ErrorView, DisconnectedView, WelcomeView or FeatureView ends up visible.
            PageHeader.ActionIconsVisible = true;

            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;

            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
            ActionButtonsView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            PageHeader.ActionIconsVisible = true;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;

            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = true;
            PageHeader.InfoIconIsVisible = true;

            // Loaded and Disconnected are the only states that leave the action buttons visible.
            ActionButtonsView.IsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;

            WelcomeView.IsVisible = true;
            // The welcome video source is set each time the Welcome state is entered.
            WelcomeView.SetVideoSource();

            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;

            ActionButtonsView.IsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;

            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;

            // When disconnected, the call buttons stay visible but both are disabled.
            SetPhoneCallButtonState(false);
            SetVideoCallButtonState(false);
            ActionButtonsView.IsVisible = true;
        }

        protected override void SetErrorState()
        {
            PageHeader.ActionIconsVisible = false;
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;

            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;

            SetPhoneCallButtonState(false);
            SetVideoCallButtonState(false);
            ActionButtonsView.IsVisible = false;
        }

        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                // When setup is not yet known to be complete, this variable holds the result of
                // the setup check rather than a calls fetch.
                var callsFetched = false;

                if (AppSettings.HasCompletedCallingSetup)
                {
                    // The steps run in order: user data, video-call allowance, co-parent settings
                    // and permissions, then calls, then voicemails. The last two must run in this
                    // order because GetCalls_Async clears Calls and GetUnseenVoicemails_Async
                    // appends to it.
                    await _userDataManager.FetchMissingDataAsync(true, false);

                    await _callingSetupManager.GetAllowsVideoCalls();

                    await UpdateCallingSettingsAndPermissions();

                    callsFetched = await GetCalls_Async();
                    // GetUnseenVoicemails_Async is awaited before && is evaluated, so voicemails
                    // load even when the calls fetch failed. The result is true only if both
                    // succeeded.
                    return await GetUnseenVoicemails_Async() && callsFetched;
                }
                else
                {
                    // The setup state is checked with the server, and
                    // GetUserHasCompletedSetupAsync may set AppSettings.HasCompletedCallingSetup
                    // to true.
                    callsFetched = await GetUserHasCompletedSetupAsync();

                    await _callingSetupManager.GetUserMobilePhoneInfo();
                }

                if (AppSettings.HasCompletedCallingSetup)
                {
                    await _userDataManager.FetchMissingDataAsync(true, false);

                    await _callingSetupManager.GetAllowsVideoCalls();

                    await UpdateCallingSettingsAndPermissions();

                    var calls = await GetCalls_Async();
                    return await GetUnseenVoicemails_Async() && calls;
                }

                return callsFetched;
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
                // SetNextPage runs before GetCalls_Async, so the request built there uses the
                // paging state after the advance.
                ViewModel.SetNextPage();

                var callsFetched = await GetCalls_Async();
                var unseenVoicemailsFetched = await GetUnseenVoicemails_Async();
                // Here settings are refreshed after the fetches. This is safe because
                // UpdateCallingSettingsAndPermissions does not touch Calls.
                await UpdateCallingSettingsAndPermissions();

                return unseenVoicemailsFetched && callsFetched;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                // Paging is reset before fetching, so the request goes out with the reset page.
                ViewModel.ResetPaging();

                await _userDataManager.FetchMissingDataAsync(false, false, true);

                var callsFetched = await GetCalls_Async();
                var unseenVoicemailsFetched = await GetUnseenVoicemails_Async();
                await UpdateCallingSettingsAndPermissions();

                return unseenVoicemailsFetched && callsFetched;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {      
                // Because of ConfigureAwait(false), the lines after this await may run off the UI
                // thread. The UI helpers below use Device.BeginInvokeOnMainThread for that reason.
                await CallsCollectionView_UpdateItemSource(isUpdate, isReset).ConfigureAwait(false);
                CallsCollectionView_ShouldLazyLoad();
                // Calls is emptied once its entries have been mapped into the display collections,
                // so the next fetch starts from an empty list.
                ViewModel.Calls.Clear();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // The UI is touched only in the Loaded state. If setup is incomplete, the page
                // navigates to calling setup instead of showing the list.
                if (PageState == PageState.Loaded)
                {
                    if (AppSettings.HasCompletedCallingSetup)
                    {
                        UpdateButtonAndWarningStates();
                        CallsCollectionViewRefresher.IsRefreshing = false;
                        SetCollectionIsLoading(false);
                        UpdateVoicemailNotification(ViewModel.UnseenVoicemailCount > 0);
                        // ItemsSource is reassigned each time because a reset replaces
                        // ListViewSource with a new ObservableCollection. The view would otherwise
                        // still point at the old one.
                        CallsCollectionView.ItemsSource = ViewModel.ListViewSource;

                        DetermineView();
                    }
                    else
                    {
                        NavigateToCallingSetupAsync();
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        async Task<bool> GetUserHasCompletedSetupAsync()
        {
            var hasCompletedResult = await _callingApiService.GetHasCompleteCallingSetupAsync();

            if (hasCompletedResult.Success)
            {
                CallingData.HasCompleteCallingSetup = hasCompletedResult.HasCompleteCallingSetup;
                // A null HasCompleteCallingSetup is stored as false in AppSettings, while
                // CallingData keeps the nullable value as it came.
                AppSettings.HasCompletedCallingSetup = hasCompletedResult.HasCompleteCallingSetup.HasValue && hasCompletedResult.HasCompleteCallingSetup.Value ? true : false;
            }

            // This returns whether the request succeeded, not whether setup is complete.
            return hasCompletedResult.Success;
        }

        public async Task<bool> GetUnseenVoicemailCountAsync()
        {
            var getUnseenVoicemailResult = await _videoCallingApiService.GetUnseenVoicemailCountAsync();
            if (getUnseenVoicemailResult.Success)
            {
                // On failure the previous count is kept, and that stale count still drives the
                // bell indicator below.
                ViewModel.UnseenVoicemailCount = getUnseenVoicemailResult.UnseenVoicemailCount;
            }

            UpdateVoicemailNotification(ViewModel.UnseenVoicemailCount > 0);
            // The bell's update flag is cleared whether or not the request succeeded.
            ViewModel.VoicemailBellHasUpdate = false;
            return getUnseenVoicemailResult.Success;
        }

        public async Task<bool> GetCalls_Async()
        {
            try
            {
                // Calls is cleared here, and GetUnseenVoicemails_Async later appends to it. After
                // both run, Calls holds this page's calls followed by the unseen voicemails.
                ViewModel.Calls.Clear();
                var getCallsRequest = new GetCallsRequest()
                {
                    Filter = ViewModel.Filter,
                    PageNumber = ViewModel.Page,
                    SearchTerm = ViewModel.SearchTerm
                };

                // The request carries the view model's current filter, page number and search
                // term.
                ViewModel.GetCallsResult = await _callingApiService.GetCallsAsync(getCallsRequest);

                if (ViewModel.GetCallsResult.Success)
                {
                    ViewModel.Calls.AddRange(ViewModel.GetCallsResult.Calls);
                }

                return ViewModel.GetCallsResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public async Task<bool> GetUnseenVoicemails_Async()
        {
            try
            {
                // This empties the voicemail display collection, not Calls, so the calls just
                // fetched are kept.
                ViewModel.VoicemailListViewSource.Clear();
                // This overwrites GetCallsResult, so after a full load it holds the voicemail
                // result rather than the calls result.
                ViewModel.GetCallsResult = await _callingDataManager.GetUnseenVoicemailsAsync();

                if(ViewModel.GetCallsResult.Success)
                {
                    ViewModel.Calls.AddRange(ViewModel.GetCallsResult.Calls);
                }

                // The count request also refreshes the bell. Its success does not affect the value
                // returned here.
                await GetUnseenVoicemailCountAsync();

                return ViewModel.GetCallsResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // InitPage runs only until the first appearance has completed.
                if (!FirstOnAppearingComplete)
                {
                    InitPage();
                }

                // base.OnAppearing runs only when CallingData.CallingPageHasUpdate is non-null. It
                // is then reset to null, so later appearances skip the base refresh until it is
                // set again.
                if (CallingData.CallingPageHasUpdate == null)
                {
                    return;
                }

                CallingData.CallingPageHasUpdate = null;

                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }         
        }

        async Task UpdateCallingSettingsAndPermissions()
        {
            // Co-parent settings are always refreshed. User data is refetched only when one of the
            // three values read by UpdateButtonAndWarningStates is still null.
            await _callingSetupManager.GetCoparentCallingSettings();

            if (UserData.PhoneInfo == null || 
                UserData.AllowsVideoCalls == null || 
                UserData.PhoneInfo.AllowCallsFromMatchedUser == null)
            {
                await _userDataManager.FetchMissingDataAsync(false, false, true);
            }
        }

        private void UpdateButtonAndWarningStates()
        {
            try
            {
                // A null allowance counts as not allowed. A null PhoneInfo would throw on the next
                // line, and the exception is caught and reported below.
                bool userAllowsVideoCalls = UserData.AllowsVideoCalls.HasValue && UserData.AllowsVideoCalls.Value;
                bool userAllowsPhoneCalls = UserData.PhoneInfo.AllowCallsFromMatchedUser.HasValue && UserData.PhoneInfo.AllowCallsFromMatchedUser.Value;

                // A button is enabled only when both the user and the co-parent allow that call
                // type.
                SetPhoneCallButtonState(_callingSetupManager.CoparentAllowsPhoneCalls && userAllowsPhoneCalls);
                SetVideoCallButtonState(_callingSetupManager.CoparentAllowsVideoCalls && userAllowsVideoCalls);

                if (_callingSetupManager.CoparentAllowsPhoneCalls && userAllowsPhoneCalls
                    && _callingSetupManager.CoparentAllowsVideoCalls && userAllowsVideoCalls)
                {
                    ShowWarningMessage(false, string.Empty);
                }
                else if (!userAllowsPhoneCalls && !userAllowsVideoCalls)
                {
                    ShowWarningMessage(true, AppResources.CallHistoryUserDisabledCalling, true);
                }
                else if (userAllowsPhoneCalls && !userAllowsVideoCalls)
                {
                    ShowWarningMessage(true, AppResources.CallHistoryUserDisabledVideoCalling, true);
                }
                else if (!userAllowsPhoneCalls && userAllowsVideoCalls)
                {
                    ShowWarningMessage(true, AppResources.CallHistoryUserDisabledPhoneCalling, true);
                }
                else if (!_callingSetupManager.CoparentAllowsPhoneCalls && !_callingSetupManager.CoparentAllowsVideoCalls)
                {
                    ShowWarningMessage(true, AppResources.CallHistoryCoparentDisabledCalling, false, true);
                }
                else if (_callingSetupManager.CoparentAllowsPhoneCalls && !_callingSetupManager.CoparentAllowsVideoCalls)
                {
                    ShowWarningMessage(true, AppResources.CallHistoryCoparentDisabledVideoCalling, false, true);
                }
                else if (!_callingSetupManager.CoparentAllowsPhoneCalls && _callingSetupManager.CoparentAllowsVideoCalls)
                {
                    ShowWarningMessage(true, AppResources.CallHistoryCoparentDisabledPhoneCalling, false, true);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void DetermineView()
        {
            // ListViewSource holds only non-voicemail rows, so a page that has only voicemails
            // counts as empty here.
            if (ViewModel.ListViewSource.Count == 0)
            {
                // With no search or filter active, the no-calls view is shown. Otherwise the
                // empty-results view explains what was searched.
                if (!ViewModel.SearchActive && !FilterActive)
                    SetNoCallsViewIsVisible(true);
                else
                    SetEmptyResultsViewIsVisible(true);
            }
            else
            {
                SetNoCallsViewIsVisible(false);
                SetEmptyResultsViewIsVisible(false);
            }
        }

        private void UpdateVoicemailNotification(bool hasUnseenVoicemails)
        {
            // This is sent to the main thread because callers may run after ConfigureAwait(false).
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    actionBar.ActionItem2HasNotifications = hasUnseenVoicemails;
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
                    // The four labels form one sentence. Example: search term "dentist" and a
                    // filter named X read "for ", "dentist", " in ", "X calls". FilterCallsBy.None
                    // adds no filter wording.
                    if (FilterActive && ViewModel.SearchActive)
                    {
                        lblSearchText.Text = isVisible && !string.IsNullOrEmpty(ViewModel.SearchTerm) ? "for " : string.Empty;
                        lblSearchTerm.Text = isVisible && !string.IsNullOrEmpty(ViewModel.SearchTerm) ? $"{ViewModel.SearchTerm}" : string.Empty;
                        lblFilterText.Text = (isVisible && !string.IsNullOrEmpty(ViewModel.Filter.ToString()) && ViewModel.Filter != FilterCallsBy.None) ? " in " : string.Empty;
                        lblAppliedFilter.Text = (isVisible && !string.IsNullOrEmpty(ViewModel.Filter.ToString()) && ViewModel.Filter != FilterCallsBy.None) ? $"{ViewModel.Filter.ToString()} calls" : string.Empty;
                    }
                    else if (FilterActive && !ViewModel.SearchActive)
                    {
                        lblSearchText.Text = string.Empty;
                        lblSearchTerm.Text = string.Empty;
                        lblFilterText.Text = (isVisible && !string.IsNullOrEmpty(ViewModel.Filter.ToString()) && ViewModel.Filter != FilterCallsBy.None) ? " in " : string.Empty;
                        lblAppliedFilter.Text = (isVisible && !string.IsNullOrEmpty(ViewModel.Filter.ToString()) && ViewModel.Filter != FilterCallsBy.None) ? $"{ViewModel.Filter.ToString()} calls" : string.Empty;
                    }
                    else
                    {
                        lblSearchText.Text = isVisible && !string.IsNullOrEmpty(ViewModel.SearchTerm) ? "for " : string.Empty;
                        lblSearchTerm.Text = isVisible && !string.IsNullOrEmpty(ViewModel.SearchTerm) ? $"{ViewModel.SearchTerm}" : string.Empty;
                        lblFilterText.Text = string.Empty;
                        lblAppliedFilter.Text = string.Empty;
                    }

                    EmptySearchResultsView.IsVisible = isVisible;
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
                    // The no-calls view and the call list are always shown opposite to each other.
                    NoCallsView.IsVisible = isVisible;
                    CallsView.IsVisible = !isVisible;
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        private void ShowWarningMessage(bool show, string text, bool navigateToSettings = false, bool setStaticHeight = false)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The same text goes to the banner in the call list and the one in the no-calls
                // view, so it appears whichever view is visible.
                lblPermissionsNotification.IsVisible = show;
                lblPermissionsNotification.Text = show ? text : string.Empty;
                lblNoCallsPermissionsNotification.IsVisible = show;
                lblNoCallsPermissionsNotification.Text = show ? text : string.Empty;
                // Co-parent warnings use a fixed height of 40. -1 leaves HeightRequest unset, so
                // the frame sizes to its content.
                lblPermissionsNotification.FrameControl.HeightRequest = setStaticHeight ? 40 : -1;
                lblNoCallsPermissionsNotification.FrameControl.HeightRequest = setStaticHeight ? 40 : -1;

                // The chevron is set together with the tap handler, so the handler is only removed
                // while a chevron shows. This keeps the arrow shown exactly when tapping opens
                // settings. The handler is removed before it is added, so repeated updates never
                // stack it.
                if (navigateToSettings)
                {
                    lblPermissionsNotification.OnTapped -= NavigateToCallingSettings;
                    lblPermissionsNotification.OnTapped += NavigateToCallingSettings;
                    lblPermissionsNotification.ShowChevron = true;
                    lblNoCallsPermissionsNotification.OnTapped -= NavigateToCallingSettings;
                    lblNoCallsPermissionsNotification.OnTapped += NavigateToCallingSettings;
                    lblNoCallsPermissionsNotification.ShowChevron = true;
                }
                else
                {
                    if (lblPermissionsNotification.ShowChevron && lblNoCallsPermissionsNotification.ShowChevron)
                    {
                        lblPermissionsNotification.OnTapped -= NavigateToCallingSettings;
                        lblPermissionsNotification.ShowChevron = false;
                        lblNoCallsPermissionsNotification.OnTapped -= NavigateToCallingSettings;
                        lblNoCallsPermissionsNotification.ShowChevron = false;
                    }
                }
            });
        }

        private void SetPhoneCallButtonState(bool enabled)
        {
            // Button state changes are sent to the main thread, like the other UI helpers.
            Device.BeginInvokeOnMainThread(() => { btnPhoneCall.IsEnabled = enabled; });
        }

        private void SetVideoCallButtonState(bool enabled)
        {
            Device.BeginInvokeOnMainThread(() => { btnVideoCall.IsEnabled = enabled; });
        }

        private async void NavigateToCallingSettings()
        {
            var callSettingsPage = new CallingSettingsPage();

            // Disappearing is subscribed before the push, so the handler is attached before the
            // settings page can leave.
            callSettingsPage.Disappearing += CallSettingsDisappearing;

            await PushSubPageAsync(callSettingsPage);
        }

        private async Task CallsCollectionView_UpdateItemSource(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                // Updates and resets change the bound collections on the main thread. A reset
                // first swaps in new, empty collections.
                if (isUpdate || isReset)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        if (isReset)
                        {
                            ViewModel.ListViewSource = new ObservableCollection<CallingLogItem>();
                            ViewModel.VoicemailListViewSource = new ObservableCollection<CallingLogItem>();
                        }

                        await CallsCollectionView_MapAndInsert(isReset);
                    });
                }
                else
                {
                    // On first load, mapping runs on the caller's thread without that marshalling.
                    await CallsCollectionView_MapAndInsert(false);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task CallsCollectionView_MapAndInsert(bool isReset = false)
        {
            try
            {
                // Each call is mapped to a new CallingLogItem. On a reset every row is inserted.
                // Otherwise a row is skipped when either collection already contains it, as judged
                // by CallingLogItem's equality.
                foreach (var convertedCall in ViewModel.Calls.Select(call => App.Mapper.Map<CallingLogItem>(call)))
                {
                    if (isReset)
                    {
                        await FillAndInsertCallingData(convertedCall);
                    }
                    else
                    {
                        if (!ViewModel.ListViewSource.Contains(convertedCall) && !ViewModel.VoicemailListViewSource.Contains(convertedCall))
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

        private async Task FillAndInsertCallingData(CallingLogItem convertedCall)
        {
            try
            {
                // The row is filled from the call itself. The missed-call and unseen flags depend
                // on the current user's ID, so the same call shows differently for each parent.
                var completeCallingLogItem = convertedCall;
                completeCallingLogItem.SetMissedFlags(AppSettings.UserID);
                completeCallingLogItem.FillItemValues();
                completeCallingLogItem.SetVoicemailIsUnseen(AppSettings.UserID);
                // Each insert waits 600 ms, so rows appear one at a time. For example, 20 calls
                // take at least 12 seconds before the last row shows.
                await Task.Delay(600);

                // Voicemail and video voicemail rows go to the voicemail collection. Every other
                // call type goes to the main list.
                if (completeCallingLogItem.CallType == CallType.VideoVoicemail || completeCallingLogItem.CallType == CallType.Voicemail)
                {
                    ViewModel.VoicemailListViewSource.Add(completeCallingLogItem);
                }
                else
                {
                    ViewModel.ListViewSource.Add(completeCallingLogItem);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
