/*
 * Shows the user's call history (phone calls, video calls and voicemails) as a paged list, with
 * type filtering, text search and a bell that marks unseen voicemails. The fetch methods build a
 * request from the view model's Filter, Page and SearchTerm and put one page of results into
 * ViewModel.Calls. ProcessViewModelData_Async then maps that page into ListViewSource, skipping
 * duplicates, decides whether lazy loading stays on, and empties Calls again. SetOrUpdateView_UI
 * binds the list and chooses between the list, no-calls and empty-search views, unless an
 * incomplete calling setup sends the user to the setup flow instead. Filter, search,
 * pull-to-refresh and retry all go through ResetViewModelData, which restarts paging from the
 * first page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using FFImageLoading.Forms;
using JaltaRix.Classes.Navigation;
using JaltaRix.Communication.Controls;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Pages.Communication.Calling.CallingSetup;
using JaltaRix.Pages.Communication.Calling.PhoneCalling;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.VideoCalling;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;

namespace JaltaRix.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallingPage : ViewModelContentPage<CallingPageViewModel>
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor rather than injected, so they
        /// are set only if the constructor gets past these lines.
        /// </summary>
        private readonly VideoCallingApiService _videoCallingApiService;
        private readonly CallingApiService _callingApiService;
        private readonly CallingDataManager _callingDataManager;
        private readonly UserDataManager _userDataManager;

        /// <summary>
        /// The services are assigned before GetViewModelData starts the load, because the fetch
        /// methods use them. Any exception here is reported and swallowed, which can leave the page
        /// only partly built.
        /// </summary>
        public CallingPage() : base()
        {
            try
            {
                _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
                _videoCallingApiService = Startup.ServiceProvider.GetService<VideoCallingApiService>();
                _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

                InitializeComponent();
                GetViewModelData();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void InitViewModel()
        {
            ViewModel = new CallingPageViewModel();
        }

        /// <summary>
        /// Runs on every appearance until the first load completes. The buy-minutes item is added
        /// only for subscriptions of tier 2 or higher, and only once.
        /// </summary>
        protected override void InitUI()
        {
            try
            {
                SetFilterButtonIcon();
                
                // With no active subscription the lifted comparison null >= 2 is false, so the
                // negation returns early. Tier 1 also returns early, while tier 3 adds the item.
                // BuyMinutesButtonAdded is kept on the view model so repeated InitUI calls do not
                // add a second item.
                if (ViewModel.BuyMinutesButtonAdded || !(UserData.ActiveSubscription?.Tier >= 2))
                {
                    return;
                }
                
                AddBuyMinutesToolbarItem();
                
                // The flag is set as soon as the add is queued, even though the item itself is
                // created later on the main thread.
                ViewModel.BuyMinutesButtonAdded = true;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Initial load: the co-parent name and calling-setup checks run before the call fetch. The
        /// method's result is the call fetch's success; the voicemail count fails the load only by
        /// throwing.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                await _userDataManager.CoparentNameInfoEmptyCheck();
                await _callingDataManager.GetHasCompleteCallingSetupAsync();
                await GetUnseenVoicemailCountAsync();
                return await GetCalls_Async();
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
                // Paging advances before the fetch, so GetCalls_Async requests the following page.
                // ListViewSource is left as it is, so the new rows are appended.
                ViewModel.SetNextPage();
                await GetUnseenVoicemailCountAsync();
                return await GetCalls_Async();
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
                // Paging goes back to the start, and the bound list is emptied on the main thread,
                // so filter, search and refresh results replace the old rows.
                ViewModel.ResetPaging();
                
                Device.BeginInvokeOnMainThread(() =>
                {
                    ViewModel.ListViewSource.Clear();
                });

                await GetUnseenVoicemailCountAsync();
                return await GetCalls_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// If the API reports failure, the previous count is kept. VoicemailBellHasUpdate is
        /// cleared either way. Exceptions are not caught here and reach the caller's handler, which
        /// then returns false.
        /// </summary>
        public async Task GetUnseenVoicemailCountAsync()
        {
            GetUnseenVoicemailCountResult result =
                await _videoCallingApiService.GetUnseenVoicemailCountAsync();

            if (result.Success)
            {
                ViewModel.UnseenVoicemailCount = result.UnseenVoicemailCount;
            }

            ViewModel.VoicemailBellHasUpdate = false;
        }

        public async Task<bool> GetCalls_Async()
        {
            try
            {
                // Clears the previous page first so that a failed fetch leaves nothing stale to be
                // processed.
                ViewModel.Calls.Clear();

                var getCallsRequest = new GetCallsRequest()
                {
                    Filter = ViewModel.Filter,
                    PageNumber = ViewModel.Page,
                    SearchTerm = ViewModel.SearchTerm
                };

                // The whole result is stored on the view model, and only Success and Calls are
                // read here.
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

        /// <summary>
        /// The order matters: the lazy-load decision reads Calls.Count, so Calls must be emptied
        /// only after it. Clearing first would always give zero and turn lazy loading off.
        /// </summary>
        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                // Because of ConfigureAwait(false), the lines after this await may run off the
                // main thread. The UI helpers therefore post their work to the main thread
                // themselves.
                await CallsCollectionView_UpdateItemSource(isUpdate, isReset).ConfigureAwait(false);

                CallsCollectionView_ShouldLazyLoad();
                
                ViewModel.Calls.Clear();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            try
            {
                // Ends the pull-to-refresh spinner whether this update came from a refresh or not.
                CallsCollectionViewRefresher.IsRefreshing = false;

                // Any non-zero unseen count shows the bell dot, and zero hides it.
                UpdateNotification(ViewModel.UnseenVoicemailCount != 0);

                // A redirect replaces the root page, so binding and view selection are skipped,
                // and the loading indicator is not hidden on that path.
                if (RedirectIfNeeded())
                {
                    return;
                }
                
                // Bound only once. Later loads change ListViewSource itself rather than rebinding
                // the CollectionView.
                if (CallsCollectionView.ItemsSource == null)
                {
                    CallsCollectionView.ItemsSource = ViewModel.ListViewSource;
                }

                DetermineView();

                SetLoadingIndicatorIsVisible(false);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Failure path: stops both spinners and shows the no-connection view, whose retry button
        /// starts a reset load.
        /// </summary>
        public override void GetViewModelDataFromApiFailed_UI()
        {
            try
            {
                CallsCollectionViewRefresher.IsRefreshing = false;
                SetLoadingIndicatorIsVisible(false);
                SetNoConnectionViewIsVisible(true);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // InitUI repeats on each appearance until FirstLoadComplete is set; the
                // BuyMinutesButtonAdded guard keeps those repeats from adding toolbar items twice.
                if (!FirstLoadComplete)
                {
                    InitUI();
                }

                if (!CallingData.CallingPageHasUpdate.HasValue)
                {
                    return;
                }

                CallingData.CallingPageHasUpdate = null;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            base.OnAppearing();
        }

        /// <summary>
        /// An empty list shows the no-calls view when no search is active and the empty-results
        /// view during a search. A non-empty list hides both views.
        /// </summary>
        private void DetermineView()
        {
            if (ViewModel.ListViewSource.Count == 0)
            {
                if (ViewModel.SearchActive == false)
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

        #region UI Helpers

        private void AddBuyMinutesToolbarItem()
        {
            // Toolbar changes must happen on the main thread. The try/catch sits inside the lambda
            // because the lambda runs later, outside any caller's handler.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var toolbarItem = new ToolbarItem()
                    {
                        IconImageSource = ImageSource.FromFile("add_minutes_white.png"),
                        Priority = 1
                    };

                    toolbarItem.Clicked += AddMinutesClicked_Async;
                
                    ToolbarItems?.Add(toolbarItem);
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }   
            });
        }

        /// <summary>
        /// Like the other UI helpers, this posts the change to the main thread because it may be
        /// called after a ConfigureAwait(false) continuation. It catches its own exceptions inside
        /// the queued work.
        /// </summary>
        private void SetLoadingIndicatorIsVisible(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    LoadingIndicator.IsVisible = isVisible;
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        private void SetNoConnectionViewIsVisible(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    NoConnectionView.IsVisible = isVisible;
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        private void UpdateNotification(bool hasUnseenVoicemails)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    NotificationBellDot.IsVisible = hasUnseenVoicemails;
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
                    NoCallsView.IsVisible = isVisible;
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }
        
        private void SetSearchActive(bool active)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // An active search shows the clear icon, which matches
                    // SearchActionButton_Tapped clearing the search only while SearchActive is
                    // true.
                    SearchActiveImage.Source = active ? "clear_search_icon" : "search_teal.png";
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        /// <summary>
        /// The pill layout and the type pill frame are shown or hidden together, and the label text
        /// is set in the same step.
        /// </summary>
        private void ShowFilterPill(bool isVisible, string text)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    FilterPillsLayout.IsVisible = isVisible;
                    TypeFilterPillFrame.IsVisible = isVisible;
                    TypeFilterPillLabel.Text = text;
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        #endregion

        #region CollectionView Methods

        /// <summary>
        /// Update and reset loads map the rows on the main thread, since by then ListViewSource is
        /// bound to the CollectionView. A plain load maps wherever the caller is running.
        /// </summary>
        private async Task CallsCollectionView_UpdateItemSource(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                if (isUpdate || isReset)
                {
                    await Device.InvokeOnMainThreadAsync(async () => await CallsCollectionView_MapAndInsert().ConfigureAwait(false)).ConfigureAwait(false);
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
        /// Turns each fetched call into a row view model and sets its missed and unseen-voicemail
        /// flags for the current user ID.
        /// </summary>
        private async Task CallsCollectionView_MapAndInsert()
        {
            try
            {
                await foreach (var call in ViewModel.Calls.ToAsyncEnumerable())
                {
                    var convertedCall = App.Mapper.Map<CallingPageCollectionViewModel>(call);
                    convertedCall.SetMissedFlags(AppSettings.UserID);
                    convertedCall.SetVoicemailIsUnseen(AppSettings.UserID);
                    
                    // Rows are unique by the pair of ItemID and CallType. For example, a phone
                    // call 42 and a video call 42 are both kept, but a second phone call 42 from
                    // an overlapping page is skipped. Each check scans the whole list.
                    if (ViewModel.ListViewSource.Any(x => x.ItemID == convertedCall.ItemID && x.CallType == convertedCall.CallType) == false)
                    {
                        ViewModel.ListViewSource.Add(convertedCall);
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Opens the details page for the selected row. Clearing SelectedItem at the end raises
        /// this handler again with an empty selection, which returns at once, and it also lets the
        /// same row be selected again.
        /// </summary>
        private async void CallsCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.CurrentSelection.Count == 0)
                {
                    return;
                }

                var castCall = e.CurrentSelection[0] as CallingPageCollectionViewModel;

                // Video calls and voicemails share one details page that takes the call type. The
                // row is marked seen only after the push returns.
                if (castCall.CallType == CallType.Video || castCall.CallType == CallType.Voicemail)
                {
                    await PushNavigationPage(new VideoCallingDetailsPage(castCall.ItemID, castCall.CallType), false, false);

                    castCall.IsUnseen = false;
                }
                else
                {
                    // Phone calls first make sure subscription data is loaded. On platforms other
                    // than Android and iOS, no page is opened.
                    await _userDataManager.ActiveSubscriptionEmptyCheck(false);

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        await PushNavigationPage(new AndroidPhoneCallDetailsPage(castCall.ItemID, false), false, false);
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        await PushNavigationPage(new iOSPhoneCallDetailsPage(castCall.ItemID, false), false, false);
                    }
                }

                CallsCollectionView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // A row's Transcript/Play action opens the call's details page as selecting the row does.
        private void HandleTranscriptTapped(object sender, EventArgs e) => CallsCollectionView.SelectedItem = sender;

        /// <summary>
        /// Like the transcript action, setting SelectedItem to the tapped row raises
        /// SelectionChanged, which does the navigation.
        /// </summary>
        private void HandleVoicemailTapped(object sender, EventArgs e) => CallsCollectionView.SelectedItem = sender;

        /// <summary>
        /// A page shorter than PAGE_SIZE means the server has no more rows. If PAGE_SIZE were 20, a
        /// page of 12 turns lazy loading off and a page of 20 keeps it on. An exactly full last
        /// page leaves it on until the next, shorter fetch.
        /// </summary>
        private void CallsCollectionView_ShouldLazyLoad()
        {
            try
            {
                if (ViewModel.Calls.Count < CallingPageViewModel.PAGE_SIZE)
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

        /// <summary>
        /// LoadMoreEventAttached lives on the view model so the threshold handler is subscribed at
        /// most once, no matter how many pages load.
        /// </summary>
        private void CallsCollectionView_EnableLazyLoading()
        {
            try
            {
                ViewModel.CanLoadMore = true;

                if (ViewModel.LoadMoreEventAttached == false)
                {
                    CallsCollectionView.RemainingItemsThresholdReached += CallsCollectionView_RemainingItemsThresholdReached;

                    ViewModel.LoadMoreEventAttached = true;
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Unsubscribes only if the handler was attached, and keeps the flag in step so a later
        /// enable can attach it again.
        /// </summary>
        private void CallsCollectionView_DisableLazyLoading()
        {
            try
            {
                ViewModel.CanLoadMore = false;

                if (ViewModel.LoadMoreEventAttached)
                {
                    CallsCollectionView.RemainingItemsThresholdReached -= CallsCollectionView_RemainingItemsThresholdReached;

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
                // CanLoadMore is cleared before the fetch starts, so further threshold events
                // during the fetch do not request extra pages. CallsCollectionView_ShouldLazyLoad
                // sets it again after the page is processed.
                if (ViewModel.CanLoadMore)
                {
                    ViewModel.CanLoadMore = false;

                    UpdateViewModelData();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pull-to-refresh reloads from the first page and ends in SetOrUpdateView_UI or the
        /// failure path, both of which stop the spinner.
        /// </summary>
        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                ResetViewModelData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Nav Bar Methods

        private void BottomNavigationBar_MessagesTapped(object sender, EventArgs e)
        {
            try
            {
                // Switches the bottom-bar tab by making a new messages page the navigation root,
                // not by pushing it.
                var messagesPageParams = new MessagesPageParams();

                var messagesPage = new MessagesPage(messagesPageParams);

                SetRootNavigationPage(messagesPage);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The settings popup opens only when the data fetch returns true. The spinner is cleared
        /// in both the normal path and the catch block.
        /// </summary>
        private async void BottomNavigationBar_SettingsTapped(object sender, EventArgs e)
        {
            try
            {
                ShowPopupLoadingSpinner("");
                
                var hasCoparentInfo = await _userDataManager.FetchMissingDataAsync(true, false, false);
                
                ClearPopupLoadingSpinner();

                if (hasCoparentInfo)
                {
                    await ShowPopupPageAsync(new CommunicationSettingsPopup());
                }
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
                ClearPopupLoadingSpinner();
            }
        }

        private void BottomNavigationBar_CallingTapped(object sender, EventArgs e)
        {
        }
        
        #endregion

        #region Button and View Events

        private void RetryButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The loading indicator is shown before the reset, and it is hidden again by
                // SetOrUpdateView_UI or by the failure path.
                SetLoadingIndicatorIsVisible(true);

                ResetViewModelData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void FilterCallsPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var popup = sender as FilterCallsPopup;
                
                // A null NewFilter means the popup closed without a choice, so the current filter
                // and list stay as they are.
                if (popup.NewFilter.HasValue)
                {
                    ResetFilterState(popup.NewFilter.Value);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        private void SetFilterButtonIcon()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Every specific type shows the active icon and a labelled pill. All shows the
                    // plain icon and hides the pill. Any other value leaves the icon unchanged.
                    switch (ViewModel.Filter)
                    {
                        case FilterCallsBy.Phone:
                            FilterCallsButton.Source = "filter_active_icon.png";
                            ShowFilterPill(true, "Phone calls");
                            break;
                        case FilterCallsBy.Video:
                            FilterCallsButton.Source = "filter_active_icon.png";
                            ShowFilterPill(true, "Video calls");
                            break;
                        case FilterCallsBy.Voicemail:
                            FilterCallsButton.Source = "filter_active_icon.png";
                            ShowFilterPill(true, "Voicemails");
                            break;
                        case FilterCallsBy.All:
                            FilterCallsButton.Source = "filter_dark_teal.png";
                            ShowFilterPill(false, "");
                            break;
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        private void ResetFilterState(FilterCallsBy filter)
        {
            try
            {
                // The filter is set before the reset so that GetCalls_Async puts the new filter
                // into its request.
                ViewModel.Filter = filter;
                
                SetFilterButtonIcon();

                ResetViewModelData();
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }
        

        private async void FilterCallsButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The popup is given the view model. Disappearing is subscribed before the popup
                // is shown so the chosen filter is always handled.
                var popup = new FilterCallsPopup(ViewModel);

                popup.Disappearing += FilterCallsPopup_Disappearing;
                
                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ClearTypeFilter_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Closing the type pill returns to All, which reloads everything and hides the
                // pill through SetFilterButtonIcon.
                ResetFilterState(FilterCallsBy.All);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region Searching

        private void SearchActionButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The button only clears a search. While no search is active it does nothing, and
                // a search starts from SearchEntry_Completed.
                if (ViewModel.SearchActive == false)
                {
                    return;
                }
                
                SearchEntry.Text = string.Empty;

                ToggleSearchFiltering(false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SearchEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                // Empty or whitespace-only text counts as no search and turns filtering off
                // instead of searching for blanks.
                ToggleSearchFiltering(!string.IsNullOrWhiteSpace(SearchEntry.Text));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ToggleSearchFiltering(bool searchEnabled)
        {
            try
            {
                ViewModel.SearchActive = searchEnabled;
                // SearchTerm comes from the entry only while searching. Otherwise it is empty, so
                // the reset fetch returns unfiltered results from page one.
                ViewModel.SearchTerm = searchEnabled ? SearchEntry.Text : string.Empty;

                SetSearchActive(searchEnabled);

                ResetViewModelData();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #endregion

        private async void OpenVoicemailsPopup(object sender, EventArgs e)
        {
            try
            {
                var popup = new VoicemailNotificationsPopup();

                // Disappearing is subscribed before showing, because navigation to the chosen
                // voicemail happens only after the popup closes.
                popup.Disappearing += VoicemailPopup_Disappearing;

                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void VoicemailPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var popup = sender as VoicemailNotificationsPopup;

                if (popup == null)
                {
                    return;
                }

                if (!popup.SelectedVoicemailItemID.HasValue)
                {
                    return;
                }

                // Marks the bell as needing an update. The next GetUnseenVoicemailCountAsync
                // clears the flag after reading the count.
                ViewModel.VoicemailBellHasUpdate = true;

                // The row is matched by ItemID alone, and marked seen locally so the list shows
                // the change before any reload.
                var selectedCall = ViewModel.ListViewSource.FirstOrDefault(x => x.ItemID == popup.SelectedVoicemailItemID);

                if (selectedCall != null)
                {
                    selectedCall.IsUnseen = false;
                }

                await PushNavigationPage(
                    new VideoCallingDetailsPage(popup.SelectedVoicemailItemID.Value, CallType.Voicemail), false,
                    false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CreateToolBarItem_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                ShowPopupLoadingSpinner("");
                    
                // Unlike the settings tap, this ignores the fetch result and always opens the
                // create popup.
                await _userDataManager.FetchMissingDataAsync(true, false, false);
                    
                ClearPopupLoadingSpinner();

                var popup = new CreateNewPopup(Navigation, false);

                // The popup raises OpenVideoCallPage with a ready page, which this page then
                // pushes onto its own navigation stack.
                popup.OpenVideoCallPage += OpenVideoCallPage;

                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void OpenVideoCallPage(object sender, VideoCallPage page)
        {
            try
            {
                await PushNavigationPage(page, false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void AddMinutesClicked_Async(object sender, EventArgs e)
        {
            try
            {
                // The minutes purchase screen opens as a modal, not as a pushed page.
                await NavigationHelper.PushModalAsync(Navigation, new PurchaseMinutesModal(), true);
            }
            catch (Exception exc)
            {
                RaygunHelper.SendInBackground(exc);
            }
        }

        #endregion
        
        private bool RedirectIfNeeded()
        {
            // A null setup state, meaning it was never determined, counts as no redirect. Only an
            // explicit false replaces the root with the first setup step, which is told whether
            // the list holds any rows.
            if (CallingData.HasCompleteCallingSetup == null || CallingData.HasCompleteCallingSetup.Value)
            {
                return false;
            }

            var hasCalls = ViewModel.ListViewSource.Any();

            SetRootNavigationPage(new SetupFirstStepPage(hasCalls));

            return true;
        }
    }
}
