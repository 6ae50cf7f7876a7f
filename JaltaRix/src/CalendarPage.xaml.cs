/*
 * Shows a Telerik month calendar of the user's calendar entries and keeps it in step with changes
 * reported by the server. Entries for the displayed year, widened by a week on each side, are
 * fetched and split into a single-day list and a multi-day list. DrawTelerikCalendar rebuilds the
 * one appointment collection bound to the control from those two lists. Create, edit and delete
 * notifications arrive through MessagingCenter while the page is visible. Each handler fetches the
 * item, queues it in NewItems, EditedItems or DeletedItems, and offers a refresh; RefreshAllItems
 * applies those queues, and a redraw must follow for the change to show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RestSharp;
using JaltaRix.Interfaces;
using PrideTor.SelmeVan;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using JaltaRix.Models.Calendar;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage, IUpdateableCollectionPage<TPCalendarEntry>
    {
        /// <summary>
        /// Day being shown, as a local date with no time part; the fetch bounds and the page title
        /// are derived from it.
        /// </summary>
        private DateTime _displayDate;
        /// <summary>
        /// UTC bounds of the server query, set together by UpdateCalendarVariables and read by
        /// FetchCalendarEntriesAsync.
        /// </summary>
        private DateTime _fetchStartDateTime;
        private DateTime _fetchEndDateTime;
        /// <summary>
        /// Entries that are not multi-day. Both lists stay null until the first successful fetch,
        /// and a failed fetch leaves their previous contents in place.
        /// </summary>
        private List<TPCalendarEntry> _entries;
        private List<TPCalendarEntry> _multiDayEntries;
        /// <summary>
        /// The same instance is handed to the control as AppointmentsSource and is only cleared and
        /// refilled afterwards, so the control follows changes without being given a new source.
        /// </summary>
        private ObservableCollection<TPCalendarAppointment> _appointments = new ObservableCollection<TPCalendarAppointment>();
        /// <summary>
        /// Last day tapped in month view. It is not reset when the control's selection is cleared,
        /// so the create button keeps using it.
        /// </summary>
        private DateTime? _selectedDate;

        private bool _firstLoad = true;        // first time the page is loaded?
        private bool _viewingPopup;     // this is set to true as soon as we popped up an "Refresh" alert. and set to false once the alert's UI is closed. It stops there from being 2+ popup messages at the same time.

        /// <summary>
        /// Pending changes held until RefreshAllItems applies them to the entry lists. Each is
        /// cleared once applied, and a null list is skipped.
        /// </summary>
        public List<TPCalendarEntry> NewItems { get; set; } = new List<TPCalendarEntry>();
        public List<TPCalendarEntry> EditedItems { get; set; } = new List<TPCalendarEntry>();
        public List<TPCalendarEntry> DeletedItems { get; set; } = new List<TPCalendarEntry>();

        public CalendarPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);

            // Sets the display date, the fetch window and the title before anything is fetched, so
            // the first fetch in OnAppearing queries around today.
            UpdateCalendarVariables(DateTime.Now);
            // Navigation is limited to twenty years back and five years ahead of the time the page
            // is built.
            Calendar.MaxDate = DateTime.Now.AddYears(5);
            Calendar.MinDate = DateTime.Now.AddYears(-20);
            Calendar.AppointmentsStyle = new CalendarAppointmentsStyle()
            {
                Padding = new Thickness(2,24,0,0),
                Spacing = 2,
                MaxCount = 4,
                DisplayMode = AppointmentDisplayMode.TextWithBackground,
                TextVerticalLocation = VerticalLocation.Center,
                TextHorizontalLocation = HorizontalLocation.Left,
                ShapesHorizontalLocation = HorizontalLocation.Right,
                ShapesVerticalLocation = VerticalLocation.Center,
                ShapeType = CalendarAppointmentShapeType.Rectangle,
                AllDayTextColor = Color.White,
                FontSize = 13
            };
            Calendar.DayCellStyle = new CalendarCellStyle()
            {
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#f6f6f6"),
                BorderThickness = 1,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start
            };
            Calendar.TodayCellStyle = new CalendarCellStyle()
            {
                BackgroundColor = Color.FromHex("#f6f6f6"),
                BorderColor = Color.DarkGray,
                BorderThickness = 1,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start
            };
            Calendar.WeekendCellStyle = new CalendarCellStyle()
            {
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#f6f6f6"),
                BorderThickness = 1,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start
            };
            Calendar.OtherMonthCellStyle = new CalendarCellStyle()
            {
                BackgroundColor = Color.FromHex("#fafafa"),
                BorderColor = Color.FromHex("#f6f6f6"),
                BorderThickness = 1,
                TextColor = Color.Gray,
                VerticalTextAlignment = TextAlignment.Start
            };
            Calendar.SelectedCellStyle = new CalendarCellStyle()
            {
                BorderColor = Color.FromHex("#009193"),
            };
            Calendar.DayNameCellStyle = new CalendarCellStyle()
            {
                BackgroundColor = Color.FromHex("#009193"),
                TextColor = Color.White
            };
            // View mode, display date, handlers and data source are applied only once the native
            // control exists, in Calendar_NativeControlLoaded.
            Calendar.NativeControlLoaded += Calendar_NativeControlLoaded;
        }

        protected override async void OnAppearing()
        {
            // A full server fetch happens only on the first appearance or when the reset flag is
            // set. Later appearances reuse the held lists and only apply queued changes.
            if (_firstLoad || AppSettings.CalendarViewShouldReset)
            {
                await FetchCalendarEntriesAsync();
                DrawTelerikCalendar();
                _firstLoad = false;
                AppSettings.CalendarViewShouldReset = false;
            }

            // Applies any changes queued while the page was hidden or while a refresh prompt was
            // declined, then redraws from the updated lists.
            RefreshAllItems();
            DrawTelerikCalendar();

            await CountNewEventsAndSetBadge();

            // The three subscriptions exist only between OnAppearing and OnDisappearing, so
            // notifications sent while the page is hidden are not handled here.
            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntry", async (sender, nThreadID) =>
            {
                await OnNewCalendarEntry(sender, nThreadID);
            });

            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntryEdit", async (sender, nThreadID) =>
            {
                await OnNewCalendarEntryEdit(sender, nThreadID);
            });

            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntryDelete", async (sender, nThreadID) =>
            {
                await OnNewCalendarEntryDelete(sender, nThreadID);
            });

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Unsubscribing on each disappearance keeps OnAppearing from stacking a second handler
            // for the same message on the next visit.
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntry");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntryEdit");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntryDelete");
            base.OnDisappearing();
        }

        private void Calendar_NativeControlLoaded(object sender, EventArgs e)
        {
            try
            {
                RadCalendar xfCal = (RadCalendar) sender;

                // Forces month view without animation before the display date is applied, as the
                // trailing comment on the DisplayDate line requires.
                xfCal.TrySetViewMode(CalendarViewMode.Month, false);
                xfCal.DisplayDateChanged += Calendar_DisplayDateChanged;
                xfCal.SelectionChanged += Calendar_SelectionChanged;
                xfCal.DisplayDate = _displayDate.Date; // must be after setting the viewmode;
                xfCal.AppointmentsSource = _appointments;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // --- XAML FOR CALENDAR'S BUTTONS ---
        private async void CreateEntry_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (_selectedDate.HasValue)
                {
                    // An open modal already on the stack blocks a second create page, which guards
                    // against repeated taps.
                    if (Navigation.ModalStack?.Count >= 1)
                        return;
                    else
                        await Navigation.PushModalAsync(NavigationPageHelper.Create(new NewCalendarEntryPage(this, _selectedDate.Value)));
                }
                else
                {
                    if (Navigation.ModalStack?.Count >= 1)
                        return;
                    else
                        await Navigation.PushModalAsync(NavigationPageHelper.Create(new NewCalendarEntryPage(this, DateTime.Now)));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void Calendar_DisplayDateChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            try
            {
                // Multi-day view changes are ignored here, so in that mode the title and fetch
                // window are not updated.
                if (Calendar.ViewMode != CalendarViewMode.MultiDay)
                {
                    DateTime prevDate = (DateTime) e.PreviousValue;
                    DateTime currDate = (DateTime) e.NewValue;
                    UpdateCalendarVariables((DateTime) e.NewValue);

                    // A fetch covers a whole year, so only a move into another year needs one.
                    // Going from December to the following January refetches; going from March to
                    // April only updates the title.
                    if (prevDate.Year != currDate.Year)
                    {
                        await FetchCalendarEntriesAsync();
                        DrawTelerikCalendar();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void Calendar_SelectionChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            try
            {
                // Setting SelectedDate to null below raises this event again with a null value,
                // which this check ignores.
                if (e.NewValue != null)
                {
                    _selectedDate = (DateTime)e.NewValue;
                    if (Calendar.ViewMode == CalendarViewMode.Month)
                    {
                        // In month view a tap opens the day page for that date. Clearing the
                        // selection afterwards means a later tap on the same day counts as a
                        // change again.
                        await Navigation.PushAsync(new CalendarDayPage(this, _selectedDate.Value));
                        Calendar.SelectedDate = null;
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChangeCalendarView_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // Toggles between the month grid and the month-names overview. The toolbar icon is
                // swapped in each branch.
                if (Calendar.ViewMode == CalendarViewMode.Month)
                {
                    ((ToolbarItem)sender).IconImageSource = "calendar_month.png";
                    Calendar.TrySetViewMode(CalendarViewMode.MonthNames, true);
                }
                else
                {
                    ((ToolbarItem)sender).IconImageSource = "calendar.png";
                    Calendar.TrySetViewMode(CalendarViewMode.Month, true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void NewEventsListButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The push is not awaited.
                Navigation.PushAsync(new CalendarNewEntriesPage(this));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // --- CLASS METHODS ---
        public void AddNewItems()
        {
            try
            {
                // Items are routed by IsMultiDay into the matching list. There is no check for an
                // existing ItemID, so a queued item whose ID is already listed appears twice.
                if (NewItems != null && NewItems.Count > 0)
                {
                    // add the new threads
                    foreach (TPCalendarEntry item in NewItems)
                    {
                        if (item.IsMultiDay)
                        {
                            _multiDayEntries.Add(item);
                        }
                        else
                        {
                            _entries.Add(item);
                        }

                    }

                    // Clearing the queue makes each queued item apply only once.
                    NewItems.Clear();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void UpdateEditedItems()
        {
            try
            {
                if (EditedItems != null && EditedItems.Count > 0)
                {
                    foreach (TPCalendarEntry item in EditedItems)
                    {


                        // The old copy is removed by ItemID and the fetched copy is appended. Only
                        // the list that matches the edited copy's IsMultiDay is searched.
                        if (item.IsMultiDay)
                        {
                            _multiDayEntries.RemoveAll(e => e.ItemID == item.ItemID);
                            _multiDayEntries.Add(item);
                        }
                        else
                        {
                            _entries.RemoveAll(e => e.ItemID == item.ItemID);
                            _entries.Add(item);
                        }
                    }

                    EditedItems.Clear();
                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void RemoveDeletedItems()
        {
            try
            {
                if (DeletedItems != null && DeletedItems.Count > 0)
                {
                    foreach (TPCalendarEntry item in DeletedItems)
                    {
                        // Matching is by ItemID only, which is why OnNewCalendarEntryDelete can
                        // queue a stub that carries just the ID and the multi-day flag.
                        if (item.IsMultiDay)
                        {
                            _multiDayEntries.RemoveAll(m => m.ItemID == item.ItemID);
                        }
                        else
                        {
                            _entries.RemoveAll(m => m.ItemID == item.ItemID);
                        }
                    }

                    DeletedItems.Clear();
                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void RefreshAllItems()
        {
            // Order matters. An item queued as new and then deleted is added and then removed. An
            // item queued as new and then edited is added, removed and re-added as the edited
            // copy.
            AddNewItems();
            UpdateEditedItems();
            RemoveDeletedItems();
        }

        // --- PRIVATE METHODS ---
        private void UpdateCalendarVariables(DateTime currentDisplayDate)
        {
            try
            {
                // The display date is kept in local time, and the fetch bounds are converted from
                // local time to UTC before being sent to the server.
                _displayDate = currentDisplayDate.Date;
                // The window runs from seven days before the helper's first day of the year to
                // seven days after its last day, so entries near both ends of the year are fetched
                // as well.
                _fetchStartDateTime = TimeZoneInfo.ConvertTimeToUtc(CalendarHelper.FirstDayOfYear(_displayDate).AddDays(-7), TimeZoneInfo.Local);
                _fetchEndDateTime = TimeZoneInfo.ConvertTimeToUtc(CalendarHelper.LastDayOfYear(_displayDate).AddDays(7), TimeZoneInfo.Local);
                // The "Y" format gives the culture's year-month pattern, so the title names the
                // month and year on show.
                Title = _displayDate.ToString("Y");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // MessageCenter subscription functions
        public class DateRange
        {
            /// <summary>
            /// Every calendar day from start to end, inclusive of both. The loop compares dates
            /// only, so a range starting at 22:00 on the 3rd and ending at 01:00 on the 5th yields
            /// the 3rd, 4th and 5th. If end falls on an earlier day than start, the list is empty.
            /// </summary>
            public List<DateTime> DaysInRange { get; set; } = new List<DateTime>();

            public DateRange(DateTime start, DateTime end)
            {
                // get the days between 2 dates
                for (DateTime day = start; day.Date <= end.Date; day = day.AddDays(1))
                {
                    DaysInRange.Add(day.Date);
                }
            }
        }

        private async Task OnNewCalendarEntry(Application sender, int itemID)
        {
            try
            {
                // fetch the item
                TPCalendarEntry entry = await FetchCalendarEntry(itemID);

                // first store the thread to the list
                if (entry != null)
                    NewItems.Add(entry);

                // then ask (the user) to reset the thread
                if (entry != null && !_viewingPopup)
                {
                    // The flag is set before the badge request and the dialog, so a notification
                    // that arrives meanwhile is still queued but shows no second prompt.
                    _viewingPopup = true;
                    await CountNewEventsAndSetBadge();
                    if (await UserDialogs.Instance.ConfirmAsync("An event has been created.", "New Event", "Refresh", "Cancel"))
                    {
                        // Accepting applies every queued change, including ones queued while this
                        // prompt was open. Declining leaves them queued for the next refresh or
                        // OnAppearing.
                        RefreshAllItems();

                        // On Android the redraw is posted to the main thread. Other platforms
                        // redraw directly.
                        if (Device.RuntimePlatform == Device.Android)
                            Device.BeginInvokeOnMainThread(() => DrawTelerikCalendar());
                        else
                            DrawTelerikCalendar();
                    }
                    _viewingPopup = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task OnNewCalendarEntryEdit(Application sender, int itemID)
        {
            try
            {
                // fetch the item
                TPCalendarEntry entry = await FetchCalendarEntry(itemID);

                // first avail the thread edit to the list
                if (entry != null)
                    EditedItems.Add(entry);

                // then ask (the user) to reset the thread
                if (entry != null && !_viewingPopup)
                {
                    _viewingPopup = true;
                    await CountNewEventsAndSetBadge();
                    // Same flow as OnNewCalendarEntry, except that the fetched entry goes into
                    // EditedItems, where it replaces the held copy with the same ItemID.
                    if (await UserDialogs.Instance.ConfirmAsync("An event has been edited.", "Event Edited", "Refresh", "Cancel"))
                    {
                        RefreshAllItems();

                        if (Device.RuntimePlatform == Device.Android)
                            Device.BeginInvokeOnMainThread(() => DrawTelerikCalendar());
                        else
                            DrawTelerikCalendar();
                    }
                    _viewingPopup = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task OnNewCalendarEntryDelete(Application sender, int itemID)
        {
            try
            {
                // fetch the item
                TPCalendarEntry entry = await FetchCalendarEntry(itemID);

                // Only an ItemID stub is queued, because removal matches on ItemID alone. Its
                // IsMultiDay is taken from the known entry, so RemoveDeletedItems searches the
                // matching list.
                DeletedItems.Add(new TPCalendarEntry() { ItemID = itemID, IsMultiDay = (entry != null && entry.IsMultiDay) || (_multiDayEntries != null && _multiDayEntries.Any(m => m.ItemID == itemID)) });

                // then ask (the user) to reset the thread
                if (entry != null && !_viewingPopup)
                {
                    // The stub above is queued whether or not the fetch returned data; the prompt
                    // and badge update follow only when it did.
                    _viewingPopup = true;
                    await CountNewEventsAndSetBadge();
                    if (await UserDialogs.Instance.ConfirmAsync("An event has been deleted.", "Event Deleted", "Refresh", "Cancel"))
                    {
                        RefreshAllItems();

                        if (Device.RuntimePlatform == Device.Android)
                            Device.BeginInvokeOnMainThread(() => DrawTelerikCalendar());
                        else
                            DrawTelerikCalendar();
                    }
                    _viewingPopup = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task<TPCalendarEntry> FetchCalendarEntry(int itemID)
        {
            TPCalendarEntry entry = null;

            try
            {
                // Fetches one entry by ID with the stored auth token. The new, edit and delete
                // handlers use it to learn the entry's current data.
                IRestResponse<TPCalendarEntry> response = await RestHelper.GetCalendarEventAsync(AppSettings.AuthToken, itemID);
                
                // Error checking
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    // A Forbidden status shows the sign-out prompt, but processing still continues
                    // below.
                    AppCommonHelper.SignOutPrompt(); 
                }

                // If the response carries no data, the property accesses that follow throw. The
                // catch then shows the error alert and returns null.
                entry = response.Data;

                // Unlike the bulk fetch, StartTime and EndTime themselves are converted to local
                // time here, and the display times are copied from them.
                entry.StartTime = TimeZoneInfo.ConvertTimeFromUtc(entry.StartTime, TimeZoneInfo.Local);
                entry.EndTime = TimeZoneInfo.ConvertTimeFromUtc(entry.EndTime, TimeZoneInfo.Local);
                entry.DisplayStartTime = entry.StartTime;
                // A single-day entry ends where it starts for display, matching how the bulk fetch
                // sets display times.
                entry.DisplayEndTime = entry.IsMultiDay ? entry.EndTime : entry.StartTime;

                if (entry.LastViewed != null)
                    entry.LastViewed = TimeZoneInfo.ConvertTimeFromUtc((DateTime)entry.LastViewed, TimeZoneInfo.Local);

                if (entry.LastEdited != null)
                    entry.LastEdited = TimeZoneInfo.ConvertTimeFromUtc((DateTime)entry.LastEdited, TimeZoneInfo.Local);

                return entry;

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
                return entry;
            }
        }

        private async Task FetchCalendarEntriesAsync()
        {
            try
            {
                // Without internet access the method alerts and returns, leaving the held lists as
                // they were.
                if (!DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    return;
                }

                UserDialogs.Instance.Toast(new ToastConfig("Retrieving calendar events.") { Position = ToastPosition.Bottom, Icon = "refresh.png", Duration = TimeSpan.FromSeconds(3), MessageTextColor = System.Drawing.Color.Black, BackgroundColor = System.Drawing.Color.LightGreen });

                // query the server       
                IRestResponse<List<TPCalendarEntry>> response = await RestHelper.GetCalendarEventsAsync(AppSettings.AuthToken, _fetchStartDateTime, _fetchEndDateTime);
                
                // Forbidden is checked before the transport status, and it ends the fetch after
                // the sign-out prompt.
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    AppCommonHelper.SignOutPrompt();
                    return;
                }

                // Error checking
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    await AlertHelper.DisplayConnectionErrorAlert(this);
                    return;
                }
                else if (response.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve calendar events. Please try again.", "OK");
                    return;
                }

                // SORT PROPERLY itemids with startdate in descending order

                _entries = response.Data.OrderByDescending(e => e.StartTime).Where(e => !e.IsMultiDay).ToList();
                // Both lists come from one ordering by StartTime. Drawing sorts them again in
                // ascending order, so this order does not affect the calendar.
                _multiDayEntries = response.Data.OrderByDescending(e => e.StartTime).Where(e => e.IsMultiDay).ToList();

                foreach (TPCalendarEntry item in _entries)
                {
                    // Only the display times are converted. StartTime and EndTime remain as the
                    // server sent them.
                    item.DisplayStartTime = TimeZoneInfo.ConvertTimeFromUtc(item.StartTime, TimeZoneInfo.Local);
                    item.DisplayEndTime = item.DisplayStartTime;
                }
                foreach (TPCalendarEntry item in _multiDayEntries)
                {
                    item.DisplayStartTime = TimeZoneInfo.ConvertTimeFromUtc(item.StartTime, TimeZoneInfo.Local);
                    item.DisplayEndTime = TimeZoneInfo.ConvertTimeFromUtc(item.EndTime, TimeZoneInfo.Local);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
            }
            finally
            {
                // Every exit passes through finally, including the early returns above, so this
                // toast also shows when nothing was fetched.
                UserDialogs.Instance.Toast(new ToastConfig("Calendar events synced.") { Position = ToastPosition.Bottom, Icon = "calendar.png", Duration = TimeSpan.FromSeconds(1), MessageTextColor = System.Drawing.Color.Black, BackgroundColor = System.Drawing.Color.LightGreen });
            }

        }

        private async Task CountNewEventsAndSetBadge()
        {
            try
            {
                // Asks the server how many events are new to this user.
                IRestResponse<int> response = await RestHelper.GetNewEventsCountAsync(AppSettings.AuthToken);

                // Notification (badge next to bell icon) - show this only if the response isn't zero
                NewEventsListButton.IsVisible = response.Data > 0;

                // set tab icon notification badge count
                AppSettings.CalendarBadgeCount = response.Data;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        // TELERIK CALENDER DRAWING FUNCTION
        private ObservableCollection<TPCalendarAppointment> DrawTelerikCalendar()
        {
            // The bound collection is cleared before the try, so if an exception occurs it keeps
            // whatever was added before the failure.
            _appointments.Clear();
            var blockedDates = new List<DateTime>();

            try
            {
                // Each multi-day entry is expanded into one all-day appointment per covered day.
                // Own entries and others' seen entries are added; others' new entries only mark
                // their days as blocked.
                foreach (var entry in _multiDayEntries.OrderBy(e => e.DisplayStartTime))
                {
                    // we must split the dates into one-day calendar appointments, because appointments from telerik are not available to be drawn per appointment!
                    var range = new DateRange(entry.DisplayStartTime, entry.DisplayEndTime);
                    foreach (var day in range.DaysInRange)
                    {
                        TPCalendarAppointment appointment = new TPCalendarAppointment { StartDate = day.Date, EndDate = day.Date, IsAllDay = true };

                        if (entry.OwnerID == AppSettings.UserID)
                        {
                            // message was sent by me
                            appointment.Title = entry.Subject;
                            appointment.Detail = entry.Notes;
                            appointment.Color = Color.FromHex("#4cb2b3"); // blue
                            _appointments.Add(appointment);
                        }
                        else if (!entry.IsNew)
                        {
                            // message was sent BY other parent
                            appointment.Title = entry.Subject;
                            appointment.Detail = entry.Notes;
                            appointment.Color = Color.DarkGray;
                            _appointments.Add(appointment);
                        }
                        else
                        {
                            // The Contains check keeps one blocked entry per day, however many new
                            // entries fall on it.
                            if (!blockedDates.Contains(day.Date))
                            {
                                blockedDates.Add(day.Date);
                            }

                        }
                    }

                }

                foreach (var entry in _entries.OrderBy(e => e.StartTime))
                {
                    // A single-day appointment spans its display start and end, which are equal as
                    // set by both fetch paths.
                    TPCalendarAppointment appointment = new TPCalendarAppointment { StartDate = entry.DisplayStartTime, EndDate = entry.DisplayEndTime, IsAllDay = false };

                    if (entry.OwnerID == AppSettings.UserID)
                    {
                        // message was sent by me
                        appointment.Title = entry.Subject;
                        appointment.Detail = entry.Notes;
                        appointment.Color = Color.FromHex("#00b3b3"); // sky blue
                    }
                    else if (entry.OwnerID != AppSettings.UserID)
                    {
                        // message was sent BY other parent
                        if (!entry.IsNew)
                        {
                            appointment.Title = entry.Subject;
                            appointment.Detail = entry.Notes;
                            appointment.Color = Color.LightGray;
                        }
                        else
                        {
                            // A new entry from someone else is still added below without a title
                            // or color. It is removed again because its day is now blocked.
                            if (!blockedDates.Contains(entry.DisplayStartTime.Date))
                            {
                                blockedDates.Add(entry.DisplayStartTime.Date);
                            }
                        }
                    }

                    _appointments.Add(appointment);
                }

                // Any day holding a new entry from someone else loses all its appointments,
                // including the user's own. A day with one own entry and one new entry from
                // another user ends up with only the single NEW marker added below.
                IList<TPCalendarAppointment> emptyEntries = _appointments.Where(e => blockedDates.Contains(e.StartDate.Date)).ToList();
                foreach (var entry in emptyEntries)
                {
                    _appointments.Remove(entry);
                }

                foreach (var date in blockedDates)
                {
                    // One all-day NEW marker per blocked day, drawn in the same teal as the
                    // day-name header.
                    TPCalendarAppointment appointment = new TPCalendarAppointment { Color = Color.FromHex("#009193"), Title = "NEW", Detail = "", IsAllDay = true, StartDate = date, EndDate = date };
                    _appointments.Add(appointment);
                }
                
                // Returns the same bound instance. The callers in this class ignore the return
                // value and rely on the shared collection.
                return _appointments;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return _appointments;
            }
        }
    }
}
