/*
 * A modal page collects a calendar entry's subject, notes and either a single-day time range or a
 * multi-day date range, checks it, posts it to the server and passes the created entry back to the
 * page that opened it. The constructor seeds the pickers from a given date, and the toggle
 * switches which picker group is shown. Picker handlers keep the end from falling before the
 * start. The create handler reads the group chosen by the toggle and sends UTC times. On success
 * it restores local times, adds the entry to the parent's NewItems and closes. While visible, the
 * page listens for three app-wide messages that each flag the calendar view for a reset.
 */
using Acr.UserDialogs;
using System;
using System.Net;
using JaltaRix.Interfaces;
using PrideTor;
using PrideTor.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using Xamarin.Forms.PlatformConfiguration;
using Application = Xamarin.Forms.Application;
using TimePicker = Xamarin.Forms.TimePicker;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewCalendarEntryPage : ContentPage
    {
        /// <summary>
        /// Receives the created entry on success; when null the entry is saved on the server but
        /// handed to no page.
        /// </summary>
        private IUpdateableCollectionPage<TPCalendarEntry> _parent;

        /// <summary>
        /// autosetDate seeds both the single-day date and the multi-day start; the multi-day end
        /// starts one day later, e.g. autosetDate on the 10th gives an end date and end minimum of
        /// the 11th.
        /// </summary>
        public NewCalendarEntryPage(IUpdateableCollectionPage<TPCalendarEntry> parent, DateTime autosetDate)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            _parent = parent;
            EventDatePicker.Date = autosetDate;
            // These limits are measured from the current time, not from autosetDate.
            EventDatePicker.MaximumDate = DateTime.Now.AddYears(5);
            EventDatePicker.MinimumDate = DateTime.Now.AddYears(-20);

            StartTimePicker.Time = TimeSpan.FromHours(8);

            MultiStartDatePicker.Date = autosetDate;
            MultiEndDatePicker.MinimumDate = autosetDate.AddDays(1);
            MultiEndDatePicker.Date = autosetDate.AddDays(1);
            // 23:59 makes a multi-day event run to the end of its last day by default.
            MultiEndTimePicker.Time = TimeSpan.FromHours(23).Add(TimeSpan.FromMinutes(59));

            // Starts in single-day mode, matching the untoggled switch that
            // CreateEventButton_OnClickedAsync reads.
            SingleDayEvent.IsVisible = true;
            MultiDayEvent.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing limits the handlers to while
            // the page is on screen.
            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntry", OnNewCalendarEntry);
            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntryEdit", OnNewCalendarEntryEdit);
            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntryDelete", OnNewCalendarEntryDelete);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntry");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntryEdit");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntryDelete");
            base.OnDisappearing();
        }

        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // Failures while closing are reported in the background instead of escaping the
                // async void handler.
                await Navigation.PopModalAsync();
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void Subject_Completed(object sender, EventArgs e)
        {
            Notes?.Focus();
        }

        private void SwitchType_OnToggled(object sender, ToggledEventArgs e)
        {
            // A true value means multi-day; the create handler reads SwitchType.IsToggled to
            // decide which picker group supplies the times.
            if(e.Value)
            {
                SingleDayEvent.IsVisible = false;
                MultiDayEvent.IsVisible = true;
                CreateEvent.Text = "Create Multi-Day Event";
            }
            else
            {
                SingleDayEvent.IsVisible = true;
                MultiDayEvent.IsVisible = false;
                CreateEvent.Text = "Create Event";
            }
        }

        private void StartTimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if(e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    // The end follows the start by 30 minutes, e.g. a start of 8:00 sets the end
                    // to 8:30.
                    EndTimePicker.Time = StartTimePicker.Time.Add(TimeSpan.FromMinutes(30));
                }
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void EndTimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if(e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    var endPicker = sender as TimePicker;
                    // An end before the start is pushed to one minute after it, e.g. start 9:00
                    // and end 8:45 becomes 9:01; the assignment raises this handler again, but the
                    // end is then no longer earlier, so it stops.
                    if(endPicker.Time < StartTimePicker.Time)
                    {
                        EndTimePicker.Time = StartTimePicker.Time.Add(TimeSpan.FromMinutes(1));
                    }
                }
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void MultiStartDatePicker_OnDateSelected(object sender, DateChangedEventArgs e)
        {
            // Runs only when the end date falls before the new start; e.g. start 20th with end
            // 15th gives end 21st and minimum 20th, while an end equal to the start is left alone.
            if(MultiEndDatePicker.Date < e.NewDate)
            {
                MultiEndDatePicker.Date = e.NewDate.AddDays(1);
                MultiEndDatePicker.MinimumDate = e.NewDate;
            }
        }

        private async void CreateEventButton_OnClickedAsync(object sender, EventArgs e)
        {
            // Declared outside the try so finally can hide it; it stays null when the handler
            // returns before the request, so Hide is skipped.
            IProgressDialog dlgLoading = null;
            try
            {
                var connectivity = DependencyService.Get<IConnectivity>();
                if(connectivity.HasInternetAccess())
                {
                    TPCalendarEntry entry = new TPCalendarEntry();
                    entry.OwnerID = AppSettings.UserID;
                    entry.Subject = Subject.Text.TrimSafe();
                    entry.Notes = Notes.Text.TrimSafe();
                    entry.IsMultiDay = SwitchType.IsToggled;
                    if(entry.IsMultiDay)
                    {
                        // Date plus time of day gives a local time, and ConvertTimeToUtc treats
                        // its unspecified kind as local; the server request uses the UTC values.
                        entry.DisplayStartTime = MultiStartDatePicker.Date.Add(MultiStartTimePicker.Time);
                        entry.StartTime = TimeZoneInfo.ConvertTimeToUtc(entry.DisplayStartTime);
                        entry.DisplayEndTime = MultiEndDatePicker.Date.Add(MultiEndTimePicker.Time);
                        entry.EndTime = TimeZoneInfo.ConvertTimeToUtc(entry.DisplayEndTime);
                    }
                    else
                    {
                        entry.DisplayStartTime = EventDatePicker.Date.Add(StartTimePicker.Time);
                        entry.StartTime = TimeZoneInfo.ConvertTimeToUtc(entry.DisplayStartTime);
                        entry.DisplayEndTime = EventDatePicker.Date.Add(EndTimePicker.Time);
                        entry.EndTime = TimeZoneInfo.ConvertTimeToUtc(entry.DisplayEndTime);
                    }
                    // Checks run before the loading dialog and before any network call, so a
                    // rejected entry costs no request.
                    if(string.IsNullOrEmpty(entry.Subject))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Subject required", "New entries require a subject.", "OK");
                        return;
                    }
                    // Equal start and end pass; only an end strictly before the start is rejected.
                    if (entry.StartTime > entry.EndTime)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Invalid Dates", "An Event's ending time should be after its starting time.", "OK");
                        return;
                    }
                    dlgLoading = UserDialogs.Instance.Loading("");
                    var response = await RestHelper.InsertCalendarEventAsync(AppSettings.AuthToken, entry.Subject, entry.Notes, entry.StartTime, entry.EndTime, entry.IsMultiDay);
                    // Order matters: a transport failure is reported first, then an expired
                    // session, then any other non-OK status.
                    if(response.ResponseStatus != RestSharp.ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }
                    else if(response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Session Expired", "Your session has expired. Please re-login to renew your session.", "OK");
                        return;
                    }
                    else if(response.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Error Creating Event", "There was a problem creating the entry. Please check your data connection and try again.", "OK");
                        return;
                    }
                    else
                    {
                        // The success body is read as the new item id; content that is not an
                        // integer throws and lands in the catch.
                        int nItemID = Int32.Parse(response.Content);
                        entry.ItemID = nItemID;
                        // Puts back the local display times so the parent receives local rather
                        // than UTC times.
                        entry.StartTime = entry.DisplayStartTime;
                        entry.EndTime = entry.DisplayEndTime;
                        if(_parent != null)
                        {
                            _parent.NewItems.Add(entry);
                        }
                        // The page closes only on success; each failure path leaves it open with
                        // the entered data.
                        await Navigation.PopModalAsync();
                    }
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch(Exception ex)
            {
                // Any unexpected error is reported and a generic alert shown; finally hides the
                // dialog on every path, early returns included.
                RaygunHelper.SendInBackground(ex);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while creating event. Our support team has been notified.", "OK");
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// This handler and the two below behave the same: each ignores itemID and only sets the
        /// calendar reset flag.
        /// </summary>
        private void OnNewCalendarEntry(Application sender, int itemID)
        {
            try
            {
                AppSettings.CalendarViewShouldReset = true;
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void OnNewCalendarEntryEdit(Application sender, int itemID)
        {
            try
            {
                AppSettings.CalendarViewShouldReset = true;
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void OnNewCalendarEntryDelete(Application sender, int itemID)
        {
            try
            {
                AppSettings.CalendarViewShouldReset = true;
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
