/*
 * Shows one month of calendar entries as an agenda list grouped by day, and reacts to calendar
 * push messages. After the base page loads data (deleted-event state first, then the month's
 * entries), ProcessViewModelData_Async sorts the entries and converts their times from UTC to
 * local. It then expands multi-day entries into one appointment per day and files each appointment
 * under the group for its start date. SetOrUpdateView_UI then shows the list, the loading
 * indicator or the empty state. The view model's ViewingPopup flag lets only one push-message
 * dialog show at a time. ShowNotificationAlert sets the bell icon from the badge count and any
 * unseen deletions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AutoMapper;
using FFImageLoading.Forms;
using JaltaRix.Data;
using JaltaRix.TPControls;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.Calendar;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.Calendar;
using Acr.UserDialogs;
using JaltaRix.Helpers;
using JaltaRix.Models.Calendar;
using ALRITRA.Core.Enums;
using JaltaRix.Managers;
using JaltaRix.Pages.Navigation;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models;

namespace JaltaRix.Pages.CalendarV2 {
    /// <summary>
    /// The official calendar.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel> {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor before InitializeComponent.
        /// </summary>
        private readonly CalendarApiService _calendarApiService;
        /// <summary>
        /// Used only to store the calendar badge count that arrives with push messages.
        /// </summary>
        private readonly BadgeCountManager _badgeCountService;
        
        /// <summary>
        /// When true, each OnAppearing reloads the data from scratch; nothing in this class clears
        /// it.
        /// </summary>
        public bool RefreshEvents { get; set; }

        /// <summary>
        /// Set in ProcessViewModelData_Async when no entries came back, and read later in
        /// SetOrUpdateView_UI to choose the empty state over the list.
        /// </summary>
        public bool ShowEmptyState { get; set; }

        public AgendaPage() : base(true, true, true) {
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            _badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();
            InitializeComponent();
            // If the device's local zone differs from the app's zone, the local zone id is cached
            // under "_timeZoneId" for seven days.
            var timeZoneInfo = App.GetTimeZoneInfo();
            if (TimeZoneInfo.Local.Id != timeZoneInfo.Id) {
                App.SetMemoryCache("_timeZoneId", TimeZoneInfo.Local.Id, DateTimeOffset.Now.AddDays(7));
            }
            // The display month starts as the current month; its title is set now so the header is
            // filled before any data arrives.
            SetDisplayMonth(DateTime.Now.Date);
            SetDisplayMonthTitle(DateTime.Now.Date);
            // ItemsSource is assigned directly, not bound, so any later replacement of
            // AgendaDisplayGroups must be pushed to the view again (see RefreshAgendaUi).
            AgendaCollection.ItemsSource = ViewModel.AgendaDisplayGroups;
            GetViewModelData();
        }

        protected override void InitViewModel() {
            ViewModel = new AgendaPageViewModel();
        }

        protected override void InitUI() {
            ShowNotificationAlert();
        }

        public override async Task<bool> GetViewModelDataFromApi_Async() {
            // Deleted-event state is awaited first, then the entries. The non-short-circuit &
            // means both calls always run, and the result is true only if both succeed.
            var fetchedDeletedEvents = await GetHasDeletedEvents(); // get all deleted events
            return await GetCalendarEventsAsync() & fetchedDeletedEvents;
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async() {
            // Clears the current entries before refetching, so the reset load replaces the list
            // rather than adding to it.
            ViewModel.CalendarEntries.Clear();
            var fetchedDeletedEvents = await GetHasDeletedEvents(); // get all deleted events
            return await GetCalendarEventsAsync() & fetchedDeletedEvents;
        }

        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false) {
            // With zero entries the method stops here, so no day groups are built and the empty
            // state is shown later.
            ShowEmptyState = ViewModel.CalendarEntries.Count == 0;
            if (ViewModel.CalendarEntries.Count == 0) {
                return Task.CompletedTask;
            }
            
            // Rebuilds an empty group for every day of the display month before any appointments
            // are added.
            CreateAgendaForMonth(ViewModel.DisplayMonthStartTime.Date);
            // LINQ OrderBy is a stable sort and each call re-sorts the whole list, so the last key
            // is the primary one. New entries come first, then earlier start times, and all-day
            // entries win ties on the same start tick. For example, a new 9:00 entry sorts ahead
            // of a seen 8:00 entry.
            ViewModel.CalendarEntries = ViewModel.CalendarEntries
                .OrderByDescending(x => x.IsAllDay)
                .OrderBy(x => x.StartTime.Ticks)
                .OrderByDescending(x => x.IsNew)
                .ToList();
            var appointments = ConvertEntriesToAppointments(ViewModel.CalendarEntries);
            AddAppointmentsToGroups(appointments);
            return Task.CompletedTask;
        }

        public override void SetOrUpdateView_UI(bool isUpdate) {
            // Runs after processing, which may have moved the display month, so the title is reset
            // from the view model.
            SetDisplayMonthTitle(ViewModel.DisplayMonthStartTime.Date);
            ViewRefresher.IsRefreshing = false;
            SetAgendaLoadingState(false);
            // The empty state is shown after the loading state has been cleared, so it stays
            // visible.
            if (ShowEmptyState) {
                SetAgendaEmptyState();
            }
        }

        public override void GetViewModelDataFromApiFailed_UI() {
            ViewRefresher.IsRefreshing = false;
            HideLoadingIndicator();
            // Uses the EmptyMessage panel with a refresh prompt, which is a separate element from
            // the EmptyView shown for a month with no entries.
            ShowEmptyView(
                title: "An Error Has Occurred",
                description: "Please make sure you are connected to the Internet and try again.",
                showRefreshButton: true);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Re-evaluates the bell icon on every appearance, since the badge count or deletion
            // state may have changed while another page was shown.
            InitUI();
            if (RefreshEvents) {
                ResetViewModelData();
            }
        }

        #region Event Handlers
        
        public override void SubscribeToEvents() {
            // Each subscription is keyed by Application.Current plus a message name;
            // UnsubscribeFromEvents must use the same type arguments and names for removal to
            // match.
            MessagingCenter.Subscribe<Xamarin.Forms.Application, DateTime>(
                Xamarin.Forms.Application.Current, "NavigateToDate",
                async (sender, e) => { await NavigateToMonth(e, true); });
            MessagingCenter.Subscribe<Xamarin.Forms.Application>(
                Xamarin.Forms.Application.Current, "ViewGraveyard",
                (sender) => { ViewGraveyard(); });
            MessagingCenter.Subscribe<Xamarin.Forms.Application, NewCalendarNotificationParam>(
                Xamarin.Forms.Application.Current, "NewCalendarEntry",
                async (sender, param) => { await OnNewCalendarEntry(sender, param); });
            MessagingCenter.Subscribe<Xamarin.Forms.Application, NewCalendarNotificationParam>(
                Xamarin.Forms.Application.Current, "NewCalendarEntryEdit",
                async (sender, param) => { await OnNewCalendarEntryEdit(sender, param); });
            MessagingCenter.Subscribe<Xamarin.Forms.Application,NewCalendarNotificationParam>(
                Xamarin.Forms.Application.Current, "NewCalendarEntryDelete",
                async (sender, param) => { await OnNewCalendarEntryDelete(sender, param); });
            MessagingCenter.Subscribe<Xamarin.Forms.Application, NewCalendarNotificationParam>(
                Xamarin.Forms.Application.Current, "NewCalendarEntryCancel",
                async (sender, param) => { await OnNewCalendarEntryCancel(sender, param); });
        }

        public override void UnsubscribeFromEvents() {
            // Mirrors SubscribeToEvents one for one, so the handlers stop firing when the base
            // page unsubscribes.
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application, DateTime>(
                Xamarin.Forms.Application.Current, "NavigateToDate");
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application>(
                Xamarin.Forms.Application.Current, "ViewGraveyard");
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application, NewCalendarNotificationParam>(
                Xamarin.Forms.Application.Current, "NewCalendarEntry");
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application, NewCalendarNotificationParam>(
                Xamarin.Forms.Application.Current, "NewCalendarEntryEdit");
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application, NewCalendarNotificationParam>(
                Xamarin.Forms.Application.Current, "NewCalendarEntryDelete");
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application, NewCalendarNotificationParam>(
                Xamarin.Forms.Application.Current, "NewCalendarEntryCancel");
        }

        #endregion
        
        #region Push Notification Handlers

        private async Task OnNewCalendarEntry(Xamarin.Forms.Application sender, NewCalendarNotificationParam param) {
            try {
                // The badge is updated even when a dialog is already open, so messages arriving
                // during a dialog still count.
                UpdateNotificationAlert(param.UnseenEventsCount, true);
                // ViewingPopup makes sure only one confirmation dialog shows at a time; later
                // messages only update the badge.
                if (ViewModel.ViewingPopup) { return; }
                ViewModel.ViewingPopup = true;
                if (await UserDialogs.Instance.ConfirmAsync(
                        message: "An event has been created.",
                        title: "New Event",
                        okText: "Refresh",
                        cancelText: "Close")) {
                    // Choosing Refresh reloads all entries from the server.
                    ResetViewModelData();
                }
                 ViewModel.ViewingPopup = false;
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task OnNewCalendarEntryEdit(Xamarin.Forms.Application sender, NewCalendarNotificationParam param) {
            try {
                UpdateNotificationAlert(param.UnseenEventsCount, true);
                if (ViewModel.ViewingPopup) { return; }
                ViewModel.ViewingPopup = true;
                if (await UserDialogs.Instance.ConfirmAsync(
                        message: "An event has been edited.",
                        title: "Edited Event",
                        okText: "Refresh",
                        cancelText: "Close")) {
                    ResetViewModelData();
                }

                ViewModel.ViewingPopup = false;
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task OnNewCalendarEntryDelete(Xamarin.Forms.Application sender, NewCalendarNotificationParam param) {
            try {
                // Same guard as the other handlers, but confirming here removes the event from the
                // list on the spot instead of reloading.
                UpdateNotificationAlert(param.UnseenEventsCount, true);
                if (ViewModel.ViewingPopup) { return; }
                ViewModel.ViewingPopup = true;
                if (await UserDialogs.Instance.ConfirmAsync(
                    message: "An event has been deleted.",
                    title: "Deleted Event",
                    okText: "View Trash",
                    cancelText: "Close")) {
                    // Removes the entry whose ItemID and multi-day flag match the message from
                    // every non-empty day group. A multi-day event has one appointment per day, so
                    // it is removed from each of its days.
                    foreach (var group in ViewModel.AgendaDisplayGroups.Where(x => x.Count > 0).ToList()) {
                        var item = group.FirstOrDefault(x => x.ItemID == param.ItemID && x.IsMultiDay == param.IsMultidayEvent);
                        group.Remove(item);
                    }

                    // Takes a snapshot with ToList so the groups emptied by the step above can be
                    // removed while looping.
                    foreach (var group in ViewModel.AgendaDisplayGroups.ToList().Where(x => x.Count == 0)) {
                        ViewModel.AgendaDisplayGroups.Remove(group);
                    }
                    // Cleared before ViewGraveyard, because that method returns without waiting
                    // for its navigation to finish.
                    ViewModel.ViewingPopup = false;
                    ViewGraveyard();
                } else {
                    // On Close the deletion is recorded as unseen, so the bell shows the active
                    // icon until the trash is viewed.
                    ViewModel.HasUnseenDeletedEvents = true;
                    ShowNotificationAlert();
                    ViewModel.ViewingPopup = false;
                }
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        private async Task OnNewCalendarEntryCancel(Xamarin.Forms.Application sender, NewCalendarNotificationParam param) {
            try {
                UpdateNotificationAlert(param.UnseenEventsCount, true);
                if (ViewModel.ViewingPopup) { return; }
                ViewModel.ViewingPopup = true;
                if (await UserDialogs.Instance.ConfirmAsync(
                        message: "An event has been canceled.",
                        title: "Canceled Event",
                        okText: "Refresh",
                        cancelText: "Close")) {
                    ResetViewModelData();
                }
                ViewModel.ViewingPopup = false;
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        #endregion

        #region UI

        private void HideLoadingIndicator() {
            // Every visibility change in this region is marshalled to the main thread, because
            // push handlers and data callbacks may run off it.
            Device.BeginInvokeOnMainThread(() => { LoadingIndicator.IsVisible = false; });
        }

        private void ShowEmptyView(string title, string description, bool showRefreshButton = false) {
            try {
                Device.BeginInvokeOnMainThread(() => {
                    EmptyMessageTitleLabel.Text = title;
                    EmptyMessageDescriptionLabel.Text = description;
                    AgendaCollection.IsVisible = false;
                    EmptyMessage.IsVisible = true;
                });
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void RefreshAgendaUi() {
            // Needed after AgendaDisplayGroups is replaced with a new collection, because the old
            // instance is still the one the view holds.
            Device.BeginInvokeOnMainThread(() => { AgendaCollection.ItemsSource = ViewModel.AgendaDisplayGroups; });
        }

        private void SetAgendaLoadingState(bool value) {
            // Shows either the spinner or the list, never both, and always hides the month's empty
            // view.
            Device.BeginInvokeOnMainThread(() => {
                LoadingIndicator.IsVisible = value;
                AgendaCollection.IsVisible = !value;
                EmptyView.IsVisible = false;
            });
        }

        private void SetAgendaEmptyState() {
            Device.BeginInvokeOnMainThread(() => {
                LoadingIndicator.IsVisible = false;
                AgendaCollection.IsVisible = false;
                EmptyView.IsVisible = true;
            });
        }

        private void UpdateNotificationAlertIcon(bool value) {
            Device.BeginInvokeOnMainThread(() => {
                // Picks the image by name: the active bell when an alert is pending, the plain
                // bell otherwise.
                NotificationButton.Source = value ? "notication_active.png" : "bell_solid.png";
            });
        }

        private void UpdateNotificationAlert(int badgeCount, bool updateBadge) {
            // The badge count is stored only when updateBadge is true; the icon is re-evaluated in
            // either case.
            if (updateBadge) {
                _badgeCountService.SetCalendarBadgeCount(badgeCount);
            }
            ShowNotificationAlert();
        }

        private void ShowNotificationAlert() {
            // ShouldShowNotificationAlert is a one-shot flag. It is raised here when the stored
            // badge count is above zero or a deletion is unseen. It is then consumed below, so
            // each call works it out again from that state. For example, a badge count of 3 raises
            // it, the active icon is shown, and the flag drops back to false.
            if (!ViewModel.ShouldShowNotificationAlert) { // if no alerts
                if (AppSettings.CalendarBadgeCount > 0 || ViewModel.HasUnseenDeletedEvents) { // if unseen events
                    ViewModel.ShouldShowNotificationAlert = true; // update alert
                }
            }

            if (ViewModel.ShouldShowNotificationAlert) {
                UpdateNotificationAlertIcon(true);
                ViewModel.ShouldShowNotificationAlert = false;
            } else { // if no alert should be shown
                UpdateNotificationAlertIcon(false);
            }
        }

        #endregion

        #region Navigation

        private void Hamburger_Clicked(object sender, EventArgs e) {
            // Opens the navigation drawer by setting IsPresented on the app's main page, read as a
            // MainNavigationPage.
            try {
                (App.Current.MainPage as MainNavigationPage).IsPresented = true;
            } catch (Exception exception) {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void Navigation_Tapped(object sender, EventArgs e) {
            try {
                // Passes the start of the displayed month, so the popup opens at the month being
                // viewed.
                await ShowPopupPageAsync(new NavigationPopup(ViewModel.DisplayMonthStartTime));
            }
            catch (Exception exception) {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void CreateEvent_OnClickedAsync(object sender, EventArgs e) {
            try {
                await PushNavigationPage(new CreateEventPage(this));
            }
            catch (Exception exception) {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void Notifications_OnClickedAsync(object sender, EventArgs e) {
            try {
                // Passes whether deletions are unseen, so the popup can reflect trash activity
                // alongside new events.
                await ShowPopupPageAsync(new NotificationsPopup(ViewModel.HasUnseenDeletedEvents));
            }
            catch (Exception exception) {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void ViewGraveyard() {
            try {
                // Runs on the main thread because this is also reached from push message handlers.
                // Clearing the unseen-deletion state before ShowNotificationAlert lets the bell go
                // back to plain when no badge count remains.
                await Device.InvokeOnMainThreadAsync(async () => {
                    ViewModel.HasUnseenDeletedEvents = false;
                    ShowNotificationAlert();
                    await PushNavigationPage(new GraveyardPage());
                });
            }
            catch (Exception exception) {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion
        
        private async void AgendaCollection_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                // Clearing SelectedItem below fires this handler again with an empty selection,
                // and this guard turns that second call into a no-op.
                if (e.CurrentSelection == null || e.CurrentSelection.Count == 0) { return; }
                var model = e.CurrentSelection.FirstOrDefault() as AgendaAppointment;
                // Clearing the selection lets the same row be tapped again, since SelectionChanged
                // only fires when the selection changes.
                AgendaCollection.SelectedItem = null;
                // Unseen events open by ItemID only. Seen ones pass the appointment already
                // loaded, so its data is used as it stands.
                if (model.IsUnseen) {
                    await PushNavigationPage(new EventPage(this, model.ItemID));
                    return;
                }

                await PushNavigationPage(new EventPage(this, model));
            }
            catch (Exception exception) {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void ViewRefresher_OnRefreshing(object sender, EventArgs e) {
            // Pull-to-refresh does a full reset; IsRefreshing is turned off in SetOrUpdateView_UI
            // or in the failure handler.
            ResetViewModelData();
        }

        #region Agenda Util

        // agenda groups
        
        private void CreateAgendaForMonth(DateTime month) {
            // Points the display month at the given date's month and replaces AgendaDisplayGroups
            // with one empty group per day of that month.
            try {
                SetDisplayMonth(month);
                var daysInMonth = GetMonthDays(month);
                var groups = CreateAppointmentGroups(daysInMonth);
                ViewModel.AgendaDisplayGroups = groups;
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetDisplayMonth(DateTime month) {
            try {
                // Stores the bounds that other code reads, such as the month title and the
                // navigation popup.
                ViewModel.DisplayMonthStartTime = CalendarHelper.FirstDayOfMonth(month.Date);
                ViewModel.DisplayMonthEndTime = CalendarHelper.LastDayOfMonth(month.Date);
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetDisplayMonthTitle(DateTime month) {
            // The main-thread call is not awaited, so the label may update after this method
            // returns. "MMMM yyyy" gives the full month name and four-digit year in the current
            // culture.
            Device.InvokeOnMainThreadAsync(() => {
                var value = month.Date.ToString("MMMM yyyy");
                AgendaMonthLabel.Text = value;
                return value;
            });
        }

        private static List<DateTime> GetMonthDays(DateTime month) {
            var start = CalendarHelper.FirstDayOfMonth(month.Date);
            var end = CalendarHelper.LastDayOfMonth(month.Date);
            var dates = new List<DateTime>();
            // Steps one day at a time from the first day through the last, inclusive. If the
            // helpers return day 1 and day 30, the list holds 30 dates.
            while (start <= end) {
                dates.Add(start.Date);
                start = start.AddDays(1);
            }

            return dates;
        }
        
        private static ObservableCollection<AppointmentGroup> CreateAppointmentGroups(List<DateTime> days) {
            try {
                var groups = new ObservableCollection<AppointmentGroup>();
                // Each day gets its own group, even if it will end up empty; empty groups are
                // removed after the appointments are added.
                foreach (var day in days) {
                    var appointments = new ObservableCollection<AgendaAppointment>();
                    var group = new AppointmentGroup(day, appointments);
                    groups.Add(group);
                }

                return groups;
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
                // On failure an empty collection is returned, so callers get no day groups rather
                // than an exception.
                return new ObservableCollection<AppointmentGroup>();
            }
        }

        private static void AddAppointment(AgendaAppointment appointment, ObservableCollection<AppointmentGroup> group) {
            try {
                var appointmentGroup =
                    group.FirstOrDefault(e => e.GroupDateTime.Date == appointment.AptStartDateTime.Date);
                if (appointmentGroup == null) { return; }
                appointmentGroup.Add(appointment);
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        private void RemoveAppointment(AgendaAppointment appointment, ObservableCollection<AppointmentGroup> group) {
            try {
                // Finds the day group the same way AddAppointment does; if no group matches, the
                // resulting exception is caught and reported.
                var appointmentGroup =
                    group.FirstOrDefault(e => e.GroupDateTime.Date == appointment.AptStartDateTime.Date);
                appointmentGroup.Remove(appointment);
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        // entries

        // converts CalendarEntries (data object coming from server) into Appointments (ui format)
        // for the agenda calendar populate method
        // in particular, this step is necessary for any multi-day (or multi-day recurrent) events,
        // which need to be converted into individual appointments for each day -- then agenda
        // calendar can read them for its display
        private List<AgendaAppointment> ConvertEntriesToAppointments(List<CalendarEntryDTO> entries) {
            // Times are converted in place on each entry object, so the view model's entries hold
            // local times after this runs.
            try {
                var appointments = new List<AgendaAppointment>();
                foreach (var entry in entries) {
                    // necessary because all calendar entries are stored in UTC in the db
                    if (!entry.IsAllDay) {
                        entry.StartTime = TimeZoneInfo.ConvertTimeFromUtc(entry.StartTime, TimeZoneInfo.Local);
                        entry.EndTime = TimeZoneInfo.ConvertTimeFromUtc(entry.EndTime, TimeZoneInfo.Local);
                        if (entry.Until != null) {
                            entry.Until = TimeZoneInfo.ConvertTimeFromUtc(entry.Until.Value, TimeZoneInfo.Local);
                        }
                    }
                    if (entry.LastEdited != null) {
                        entry.LastEdited = TimeZoneInfo.ConvertTimeFromUtc(entry.LastEdited.Value, TimeZoneInfo.Local);
                    }
                    if (entry.LastViewed != null) {
                        entry.LastViewed = TimeZoneInfo.ConvertTimeFromUtc(entry.LastViewed.Value, TimeZoneInfo.Local);
                    }
                    
                    // The multi-day test uses the local dates. For example, an event from 22:00 to
                    // 02:00 local time ends on a different date, so CreateMultidayAppointments
                    // expands it.
                    if (entry.StartTime.Date != entry.EndTime.Date) { // spans multiple days          
                        var expandedMultiDayAppointment = CreateMultidayAppointments(entry);
                        appointments.AddRange(expandedMultiDayAppointment);
                    }
                    else { // single day event
                        appointments.Add(
                            new AgendaAppointment(entry, entry.StartTime, entry.EndTime));
                    }
                }

                return appointments;
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
                // A failure part way through returns an empty list, so no appointments are shown
                // rather than a partial set.
                return new List<AgendaAppointment>();
            }
        }
        
        private void AddAppointmentsToGroups(List<AgendaAppointment> appointments) {
            try {
                foreach (var appointment in appointments) {
                    // Appointments keep the sorted order of the entries, so within each day the
                    // list order matches the sort set in ProcessViewModelData_Async.
                    AddAppointment(appointment, ViewModel.AgendaDisplayGroups);
                }

                var grpsWithAppointments = ViewModel.AgendaDisplayGroups.Where(e => e.Count > 0).ToList();
                // Days without appointments are dropped by building a new collection, which is why
                // the view must be rebound right after.
                ViewModel.AgendaDisplayGroups = new ObservableCollection<AppointmentGroup>(grpsWithAppointments);
                RefreshAgendaUi();
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }
        #endregion
    }
}
