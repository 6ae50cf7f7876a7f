/*
 * Shows calendar events for the date range or mode held by the view model, grouped by day, behind
 * a welcome screen shown until the user taps get started. The data hooks run in a chain:
 * GetViewModelDataFromApi_Async fills ViewModel.ApiCalendarEntries, ProcessViewModelData_Async
 * turns them into day groups in CollectionViewItemSource, and SetOrUpdatePage_UI hands those to
 * the list. Navigation handlers, messages and refresh all change the view model's date or mode
 * first and then call ResetViewModelData. The five Set*State methods each make exactly one of the
 * loading, error, disconnected, welcome and feature views visible.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.Calendar.Requests;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Services.Api;
using JaltaRix.Data;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        /// <summary>
        /// Resolved from the app-wide provider when the page is built; GetService returns null for
        /// an unregistered type.
        /// </summary>
        private readonly CalendarApiService _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();

        protected override void InitViewModel()
        {
            // Seeded with the current local time, so the first range loaded is the period
            // containing now.
            ViewModel = new CalendarNavigationPageViewModel(DateTime.Now);
            BindingContext = ViewModel;
        }

        protected override void InitPage()
        {
            // Returns before any fetch; FeatureWelcomeView_OnGetStartedClicked sets the flag and
            // starts the first load instead.
            if (!AppSettings.HasViewedCalendarWelcome)
            {
                SetPageState(PageState.Welcome, true);
                return;
            }

            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        protected override void OnAppearing()
        {
            // InitPage runs only until FirstOnAppearingComplete is set, so coming back from a
            // sub-page does not refetch.
            if (!FirstOnAppearingComplete)
            {
                InitPage();
            }

            base.OnAppearing();
        }

        // The range is widened to whole local days and sent as UTC tick strings; the Deleted mode loads the
        // first page of deleted events instead.
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            if (ViewModel.NavigationMode == CalendarNavigationMode.Deleted)
            {
                // Deleted mode loads a single page chosen by GraveyardPageNumber and
                // GraveyardPageSize.
                var deleted = await _calendarApiService.GetDeletedEventsAsync(new GetDeletedEventsRequest(ViewModel.GraveyardPageNumber, ViewModel.GraveyardPageSize));
                if (!deleted.Success)
                    return false;

                // A null list becomes empty so grouping and the count checks in SetOrUpdatePage_UI
                // see zero rather than null.
                ViewModel.ApiCalendarEntries = deleted.Value.Events ?? new System.Collections.Generic.List<ALRITRA.Core.Models.Calendar.CalendarEntryDTO>();
                return true;
            }

            // Local midnight and 23:59:59 are each converted to UTC. At UTC+2, a start of 00:00
            // local becomes 22:00 UTC on the previous day.
            var result = await _calendarApiService.GetEventsForRangeAsync(new GetEventsForRangeRequest(
                TimeZoneInfo.ConvertTimeToUtc(ViewModel.NavigationStartDateTime.Date).Ticks.ToString(),
                TimeZoneInfo.ConvertTimeToUtc(ViewModel.NavigationEndDateTime.Date.Add(new TimeSpan(23, 59, 59))).Ticks.ToString()));

            // On failure ApiCalendarEntries keeps its previous contents.
            if (!result.Success)
                return false;

            ViewModel.ApiCalendarEntries = result.Value.Events ?? new System.Collections.Generic.List<ALRITRA.Core.Models.Calendar.CalendarEntryDTO>();
            return true;
        }

        public override Task<bool> ResetViewModelDataFromApi_Async()
        {
            // A reset is the same full fetch as a first load.
            return GetViewModelDataFromApi_Async();
        }

        // One group per day that has events, in date order.
        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // The query is deferred, so mapping and grouping run inside the main-thread callback
            // below. For example, entries at 14:00 and 09:00 on one day and one on the next give
            // two groups, the first ordered 09:00 then 14:00. Events are grouped only under their
            // start day.
            var groups = ViewModel.ApiCalendarEntries
                .Select(entry => CalendarEventViewModel.CreateViewModelFromDTO(entry))
                .GroupBy(e => e.DisplayStartDateTime.Date)
                .OrderBy(g => g.Key)
                .Select(g => new CalendarEventGroupCollectionViewModel(g.Key, new ObservableCollection<CalendarEventViewModel>(g.OrderBy(e => e.DisplayStartDateTime)), ViewModel.NavigationMode));

            await Device.InvokeOnMainThreadAsync(() =>
            {
                ViewModel.CollectionViewItemSource = new ObservableCollection<CalendarEventGroupCollectionViewModel>(groups);
            });
        }

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            // Stopped in every state, so a failed pull-to-refresh does not keep spinning.
            EventCollectionViewRefresher.IsRefreshing = false;

            if (PageState == PageState.Loaded)
            {
                EventCollectionView.ItemsSource = ViewModel.CollectionViewItemSource;
                // Exactly one of the list and the empty layout is visible.
                EventCollectionViewRefresher.IsVisible = ViewModel.CollectionViewItemSource.Count > 0;
                NoEventsLayout.IsVisible = ViewModel.CollectionViewItemSource.Count == 0;
            }
        }

        protected override void SetLoadingState()
        {
            // The header icons are left as they were in the loading, disconnected and error
            // states; only Loaded and Welcome set them.
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = true;
            // Loaded is the state where the header info and action icons are turned on.
            PageHeader.InfoIconIsVisible = true;
            PageHeader.ActionIconsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = true;
            // The welcome view's video source is set each time this state is entered.
            WelcomeView.SetVideoSource();
            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;
            PageHeader.ActionIconsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        public override void SubscribeToEvents()
        {
            MessagingCenter.Subscribe<Application, DateTime>(this, "NavigateToDateTime", (sender, dateTime) =>
            {
                // The date must be stored and the navigation updated before the reset, so the
                // fetch uses the new range.
                ViewModel.NavigationCurrentDateTime = dateTime;
                ViewModel.UpdateNavigation();
                ResetViewModelData();
            });
            // A saved series changes every occurrence, so the list is loaded again.
            MessagingCenter.Subscribe<Application, JaltaRix.Models.Calendar.NewCalendarNotificationParam>(this, "NewCalendarEntryEdit", (sender, param) => ResetViewModelData());
        }

        public override void UnsubscribeFromEvents()
        {
            // Type arguments and message names must match the Subscribe calls exactly, or the
            // handlers stay registered for this page.
            MessagingCenter.Unsubscribe<Application, DateTime>(this, "NavigateToDateTime");
            MessagingCenter.Unsubscribe<Application, JaltaRix.Models.Calendar.NewCalendarNotificationParam>(this, "NewCalendarEntryEdit");
        }

        private async void PageHeader_InfoIconEvent(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new CalendarInfoPopup());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // New event (the header's add icon and the empty view's button); the list reloads after a create.
        private async void PageHeader_ActionIcon1Event(object sender, EventArgs e)
        {
            try
            {
                // ResetViewModelData is passed as a callback, so the new page can trigger the
                // reload.
                await PushSubPageAsync(new CreateOrEditEventPage(ResetViewModelData));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // The header's bell icon.
        private async void PageHeader_ActionIcon2Event(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new NotificationsPopup());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CalendarNavigationBar_OnNavigateBackwards(object sender, EventArgs e)
        {
            // Moving first and then resetting makes the fetch use the new range.
            ViewModel.NavigateBackwards();
            ResetViewModelData();
        }

        private void CalendarNavigationBar_OnNavigateForwards(object sender, EventArgs e)
        {
            ViewModel.NavigateForwards();
            ResetViewModelData();
        }

        private async void NavigationBar_OnChangeViewTapped(object sender, EventArgs e)
        {
            try
            {
                // Every mode name is offered. Only a result that parses as a mode name changes
                // anything, so cancelling leaves the view as it was.
                var modes = Enum.GetNames(typeof(CalendarNavigationMode));
                var choice = await DisplayActionSheet(null, "Cancel", null, modes);

                if (Enum.TryParse(choice, out CalendarNavigationMode mode))
                {
                    ViewModel.NavigationMode = mode;
                    ViewModel.UpdateNavigation();
                    ResetViewModelData();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // The popup sends "NavigateToDateTime" with the date picked there.
        private async void NavigationBar_OnOpenNavigationTapped(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new NavigationPopup(ViewModel.NavigationCurrentDateTime));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            ResetViewModelData();
        }

        private async void EventCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem to null below raises this handler again with an empty
                // selection, and this return ends that second call.
                if (e.CurrentSelection.Count == 0)
                    return;

                var calendarEvent = e.CurrentSelection[0] as CalendarEventViewModel;

                // Clearing the selection lets the same event be tapped again.
                EventCollectionView.SelectedItem = null;

                // EventDetailsPage calls this callback after a delete or cancel, and also after
                // each successful fetch of its event.
                await PushSubPageAsync(new EventDetailsPage(calendarEvent, ResetViewModelData));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void JumpToToday_Async(object sender, EventArgs e)
        {
            // The full current time is stored, and UpdateNavigation then works from it.
            ViewModel.NavigationCurrentDateTime = DateTime.Now;
            ViewModel.UpdateNavigation();
            ResetViewModelData();
        }

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
            // The flag is saved before loading so the next InitPage skips the welcome. The action
            // icons stay hidden until SetLoadedState turns them on.
            AppSettings.HasViewedCalendarWelcome = true;
            PageHeader.InfoIconIsVisible = true;
            SetPageState(PageState.Loading, true);
            GetDataFromAPI();
        }
    }
}
