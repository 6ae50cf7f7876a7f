/*
 * Code-behind for a call history list that opens call details, pages in more calls as the user
 * scrolls, reloads on refresh, filter or search, and routes header and button taps to other pages
 * and popups. Filtering and searching write their choice into the view model (Filter, SearchTerm,
 * SearchActive) and then go through RefreshPage, which shows the loading view before calling
 * ResetViewModelData. Lazy loading is driven by the view model flags CanLoadMore and
 * LoadMoreEventAttached, which keep the RemainingItemsThresholdReached handler attached at most
 * once. Most handlers catch every exception and send it to Raygun in the background instead of
 * rethrowing.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Classes.Navigation;
using JaltaRix.Pages.Communication;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup;
using JaltaRix.Rebrand.Pages.Communication.Calling.PhoneCalling;
using JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Managers.Communication;
using ALRITRA.Core.Models.Calling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
        /// <summary>
        /// Opens the detail page for the tapped call: video calls get one details page on every
        /// platform, while other calls get an Android or iOS page.
        /// </summary>
        private async void CallsCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem at the end raises this event again with an empty
                // selection; this early return turns that second call into a no-op.
                if (e.CurrentSelection.Count == 0)
                {
                    return;
                }

                // The selected item is cast with "as", so an item of another type gives null here
                // and the next line throws into the catch below.
                CallingPageCollectionViewModel castCall = e.CurrentSelection[0] as CallingPageCollectionViewModel;

                if (castCall.CallType == CallType.Video)
                {
                    await PushSubPageAsync(new VideoCallDetailsPage(castCall.ItemID, castCall.CallType));
                    // The unseen marker is cleared only for video calls, and only after the
                    // details page push has completed.
                    castCall.IsUnseen = false;
                }
                else
                {
                    // Awaited before the phone details page is pushed; on a platform that is
                    // neither Android nor iOS no page is pushed, but the selection is still
                    // cleared.
                    await _userDataManager.ActiveSubscriptionEmptyCheck(false);

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        await PushSubPageAsync(new AndroidCallDetailsPage(castCall.ItemID, false));
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        await PushSubPageAsync(new IOSCallDetailsPage(castCall.ItemID, false));
                    }
                }

                // Resetting the selection lets the same row be tapped again; if anything above
                // throws, this line is skipped and the row stays selected.
                CallsCollectionView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region LazyLoading Behavior 

        /// <summary>
        /// A first page shorter than PAGE_SIZE means there is nothing more to fetch; for example,
        /// if PAGE_SIZE were 20, 15 loaded calls disable lazy loading while 20 enable it.
        /// </summary>
        private void CallsCollectionView_ShouldLazyLoad()
        {
            try
            {
                if (ViewModel.Calls.Count < CallingHistoryPageViewModel.PAGE_SIZE)
                {
                    CallsCollectionView_DisableLazyLoading();
                }
                else
                {
                    CallsCollectionView_EnableLazyLoading();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CallsCollectionView_EnableLazyLoading()
        {
            try
            {
                ViewModel.CanLoadMore = true;

                // The flag lives on the view model, so repeated enables keep a single subscription
                // instead of stacking handlers that would each fire on the threshold.
                if (!ViewModel.LoadMoreEventAttached)
                {
                    CallsCollectionView.RemainingItemsThresholdReached +=
                        CallsCollectionView_RemainingItemsThresholdReached;

                    ViewModel.LoadMoreEventAttached = true;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CallsCollectionView_DisableLazyLoading()
        {
            try
            {
                ViewModel.CanLoadMore = false;

                // Unsubscribes only when the flag says a handler is attached, keeping the flag and
                // the real subscription in step.
                if (ViewModel.LoadMoreEventAttached)
                {
                    CallsCollectionView.RemainingItemsThresholdReached -=
                        CallsCollectionView_RemainingItemsThresholdReached;

                    ViewModel.LoadMoreEventAttached = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CallsCollectionView_RemainingItemsThresholdReached(object sender, EventArgs e)
        {
            try
            {
                // CanLoadMore works as a latch: it is cleared before UpdateViewModelData so
                // further threshold events during that load start nothing, and it stays false
                // until lazy loading is enabled again.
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

        #endregion

        #region Data Refresh behaviors

        /// <summary>
        /// Shared reload path for filter and search changes: the list is hidden behind the loading
        /// view before the data is reset.
        /// </summary>
        private void RefreshPage()
        {
            SetCollectionIsLoading(true);

            ResetViewModelData();
        }

        private void SetCollectionIsLoading(bool isLoading)
        {
            // Marshalled to the main thread so callers on any thread can toggle the views; the
            // loading view and the list with its refresher are always shown opposite to each
            // other.
            Device.BeginInvokeOnMainThread(() =>
            {
                CallingDataLoadingView.IsVisible = isLoading;
                CallsCollectionViewRefresher.IsVisible = !isLoading;
                CallsCollectionView.IsVisible = !isLoading;
            });
        }

        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            try
            {
                // Pull-to-refresh keeps the list visible and only shows the refresher spinner,
                // unlike RefreshPage, which swaps in the loading view.
                CallsCollectionViewRefresher.IsRefreshing = true;

                ResetViewModelData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Filtering Behavior

        private void FilterCallsPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                FilterCallHistoryPopup callsPopup = sender as FilterCallHistoryPopup;

                // A popup that closes without a new filter leaves the current filter and list
                // untouched.
                if (callsPopup.NewFilter.HasValue)
                {
                    // The view model is updated and the reload started before the pill is redrawn
                    // for the same filter value.
                    ResetFilterState((FilterCallsBy) callsPopup.NewFilter);

                    DisplayCallingFilter((FilterCallsBy) callsPopup.NewFilter);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ResetFilterState(FilterCallsBy filter)
        {
            try
            {
                // The filter is stored before RefreshPage so the reload sees the new value.
                ViewModel.Filter = filter;

                RefreshPage();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void FilterCallsButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A new popup is built on every tap, gets the view model, and is subscribed once
                // to its own Disappearing event.
                FilterCallHistoryPopup callsPopup = new FilterCallHistoryPopup(ViewModel);

                callsPopup.Disappearing += FilterCallsPopup_Disappearing;

                await ShowPopupPageAsync(callsPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void DisplayCallingFilter(FilterCallsBy filter)
        {
            // NoFilter hides the pill area; only PhoneCall and VideoCall set pill text, so any
            // other value shows the pill with whatever text it already had.
            if (filter != FilterCallsBy.NoFilter)
            {
                FilterActive = true;

                FilterLayout.IsVisible = true;

                switch (filter)
                {
                    case FilterCallsBy.PhoneCall:
                        CallingFilterPill.SetPillText(AppResources.CallHistoryPhoneCallsFilterText);
                        break;
                    case FilterCallsBy.VideoCall:
                        CallingFilterPill.SetPillText(AppResources.CallHistoryVideoCallsFilterText);
                        break;
                }
            }
            else
            {
                FilterActive = false;

                FilterLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// Clears out the user-selected filter that is in place.
        ///
        /// Calls the CallsViewModel to reset the calls list to be equal to the original supplied call list.
        /// </summary>
        private void ClearFilterPill()
        {
            try
            {
                // The pill area is hidden here directly; ResetFilterState then stores NoFilter and
                // reloads the list.
                FilterActive = false;

                FilterLayout.IsVisible = false;

                ResetFilterState(FilterCallsBy.NoFilter);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CallingFilterPill_OnPillTapped()
        {
            // Tapping the pill removes the filter rather than reopening the filter popup.
            ClearFilterPill();
        }

        #endregion

        #region Search Bar Behaviors

        private void SearchBar_OnSearchEntryComplete(string searchTerm)
        {
            try
            {
                // A whitespace-only term turns searching off, but the raw term is still passed on;
                // for example, "  " gives searchEnabled false and SearchTerm "  ".
                ToggleSearchFiltering(!string.IsNullOrWhiteSpace(searchTerm), searchTerm);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SearchEntry_OnSearchClear()
        {
            // Clearing the entry turns searching off with an empty term and reloads through the
            // same path as a new search.
            ToggleSearchFiltering(false, string.Empty);
        }

        private void SearchEntry_OnFocused()
        {
            try
            {
                // The footer is hidden while the search entry has focus and shown again when focus
                // leaves.
                PageFooter.IsVisible = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SearchEntry_OnUnfocused()
        {
            try
            {
                PageFooter.IsVisible = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Calls the CallingViewModel to perform either a search for the provided term, or reset the calls list to be
        /// equal to the original supplied call list.
        /// </summary>
        /// <param name="searchEnabled">Whether the user wants to enable searching</param>
        /// <param name="searchTerm">The entered string to search for</param>
        private void ToggleSearchFiltering(bool searchEnabled, string searchTerm)
        {
            try
            {
                // Both search values are set before RefreshPage so the reload uses the new term
                // and flag together.
                ViewModel.SearchTerm = searchTerm;
                ViewModel.SearchActive = searchEnabled;

                RefreshPage();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        private async void CreateToolBarItem_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The spinner covers the data fetch and is also cleared in the catch, so a failed
                // fetch does not leave it on screen.
                ShowPopupLoadingSpinner("");

                await _userDataManager.FetchMissingDataAsync(true, false, false);

                ClearPopupLoadingSpinner();

                CreateNewPopup popup = new CreateNewPopup(Navigation, false);
                // The popup raises OpenVideoCallPage with a ready page, which is pushed by the
                // handler below.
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
                // Pushes the video call page that the create popup built and passed in the event.
                await PushPageAsync(page, false, false);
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
                // Minute purchasing opens as a modal page through NavigationHelper rather than as
                // a sub page.
                await NavigationHelper.PushModalAsync(Navigation, new PurchaseMinutesModal(), true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void VoicemailIconClicked(object sender, EventArgs e)
        {
            try
            {
                // If the user has a search term, or has modified the filter, reset it to the original state
                // This way when the user returns to this page it isn't in some weird state and showing no results
                if (ViewModel.SearchActive || ViewModel.Filter != FilterCallsBy.NoFilter)
                {
                    // Only view model fields change here; no reload is started and the pill area
                    // is left as it is.
                    ViewModel.SearchActive = false;
                    ViewModel.SearchTerm = string.Empty;
                    ViewModel.Filter = FilterCallsBy.NoFilter;
                }

                await PushSubPageAsync(new VoicemailHistoryPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void btnStartVideoCall_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Subscription tiers below 2 get the upgrade popup instead of call setup; for
                // example, Tier 1 shows the popup and Tier 2 opens the video start page.
                if (UserData.ActiveSubscription.Tier < 2)
                {
                    UpgradePlanPopup upgradePlanPopup = new UpgradePlanPopup();

                    await ShowPopupPageAsync(upgradePlanPopup);
                }
                else
                {
                    await PushSubPageAsync(new StartCallPage(CallType.Video));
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
                // Same tier check as the video button, leading to the phone variant of the start
                // page.
                if (UserData.ActiveSubscription.Tier < 2)
                {
                    UpgradePlanPopup upgradePlanPopup = new UpgradePlanPopup();

                    await ShowPopupPageAsync(upgradePlanPopup);
                }
                else
                {
                    await PushSubPageAsync(new StartCallPage(CallType.Phone));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PageHeader_ActionIcon2Event(object sender, EventArgs e)
        {
            CallingSettingsPage callSettingsPage = new CallingSettingsPage();
            // When the settings page goes away, the list is reloaded behind the loading state.
            callSettingsPage.Disappearing += CallSettingsDisappearing;
            await PushSubPageAsync(callSettingsPage);
        }

        private void CallSettingsDisappearing(object sender, EventArgs e)
        {
            // The page is put into its loading state before the data reset begins.
            SetPageState(PageState.Loading, true);
            ResetViewModelData();
        }

        #region Calling Setup/Get Started Behaviors

        /// <summary>
        /// Navigates to the first screen of calling setup
        /// </summary>
        private async void NavigateToCallingSetupAsync()
        {
            try
            {
                // The setup page receives this page's calling setup manager.
                CallingSetupStepOnePage callingStepOnePage = new CallingSetupStepOnePage(_callingSetupManager);

                await PushSubPageAsync(callingStepOnePage);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void GetStartedClicked()
        {
            try
            {
                SetPageState(PageState.Loading, true);

                // The welcome is recorded as viewed before the data fetch, with the page already
                // showing its loading state.
                AppSettings.HasViewedCallingWelcome = true;
                GetDataFromAPI();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        private void DisconnectedView_RefreshEvent(object sender, EventArgs e)
        {
            // The disconnected view's refresh reloads the same data as a pull-to-refresh, without
            // touching the refresher or the loading views.
            ResetViewModelData();
        }

        private async void PageHeader_InfoIconEvent(object sender, EventArgs e)
        {
            // Shows the calling information popup with no handlers attached.
            await ShowPopupPageAsync(new CallingInfoPopup());
        }
    }
}
