/*
 * A modal form that edits an existing calendar entry in place. The constructor copies the entry's
 * subject, notes and local display times into either the single-day or the multi-day picker panel,
 * and the picker handlers keep the end time or end date from falling before the start. On save,
 * the picker values are written back into the same entry object and converted to UTC for the
 * RestHelper update request. After an OK response the local times are restored, the entry is added
 * to the parent page's EditedItems and the modal closes. While the page is visible, three
 * MessagingCenter calendar messages each set AppSettings.CalendarViewShouldReset; OnAppearing
 * subscribes to them and OnDisappearing unsubscribes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideTor.SelmeVan;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using RestSharp;
using Acr.UserDialogs;
using System.Net;
using Xamarin.Essentials;
using JaltaRix.Data;
using Application = Xamarin.Forms.Application;
using TimePicker = Xamarin.Forms.TimePicker;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCalendarEntryPage : ContentPage
    {
        /// <summary>
        /// The caller's entry object is changed directly, and the same instance is later handed to
        /// the parent, so no copy is kept.
        /// </summary>
        private TPCalendarEntry _entry;
        /// <summary>
        /// Receives the edited entry through its EditedItems collection after a successful save.
        /// </summary>
        private IUpdateableCollectionPage<TPCalendarEntry> _parent;

        public EditCalendarEntryPage(IUpdateableCollectionPage<TPCalendarEntry> parent, TPCalendarEntry entry)
        {
            InitializeComponent();
            // On iOS this keeps the page content inside the safe area, clear of the notch and home
            // indicator.
            On<iOS>().SetUseSafeArea(true);

            _parent = parent;
            _entry = entry;

            // Set the cancel button
            var cancelButton = new ToolbarItem()
            {
                Text = "Cancel"
            };

            cancelButton.Clicked += BtnCancel_Clicked;
            this.ToolbarItems.Add(cancelButton);

            Subject.Text = _entry.Subject;
            Notes.Text = _entry.Notes;

            // The flag picks which picker panel is filled here, and the save handler reads from
            // the same panel, so the flag has to stay unchanged between construction and save.
            if (_entry.IsMultiDay)
            {
                SingleDayEvent.IsVisible = false;
                MultiDayEvent.IsVisible = true;

                MultiStartDatePicker.Date = _entry.DisplayStartTime.Date;
                MultiStartTimePicker.Time = _entry.DisplayStartTime.TimeOfDay;

                MultiEndDatePicker.Date = _entry.DisplayEndTime.Date;
                // The end date cannot be picked earlier than the loaded start date.
                MultiEndDatePicker.MinimumDate = _entry.DisplayStartTime.Date;
                MultiEndTimePicker.Time = _entry.DisplayEndTime.TimeOfDay;
            }
            else
            {
                EventDatePicker.Date = _entry.DisplayStartTime.Date;
                StartTimePicker.Time = _entry.DisplayStartTime.TimeOfDay;
                // End time is set after start time, so the loaded end time replaces any value the
                // start picker's change handler derives from the start.
                EndTimePicker.Time = _entry.DisplayEndTime.TimeOfDay;
            }
        }

        protected override void OnAppearing()
        {
            // Each subscription made here is removed in OnDisappearing, so repeated appearances do
            // not stack handlers. The int payload is passed on as an item ID.
            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntry", (sender, nThreadID) =>
            {
                OnNewCalendarEntry(sender, nThreadID);
            });

            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntryEdit", (sender, nThreadID) =>
            {
                OnNewCalendarEntryEdit(sender, nThreadID);
            });

            MessagingCenter.Subscribe<Application, int>(Application.Current, "NewCalendarEntryDelete", (sender, nThreadID) =>
            {
                OnNewCalendarEntryDelete(sender, nThreadID);
            });

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Unsubscribing means the page stops reacting to these messages once it is hidden or
            // popped.
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntry");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntryEdit");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NewCalendarEntryDelete");

            base.OnDisappearing();
        }

        private async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Pop Modal
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void Subject_Completed(System.Object sender, System.EventArgs e)
        {
            // Pressing Return in the subject field moves focus to the notes field.
            Notes?.Focus();
        }

        void StartTimePicker_PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    // Each start-time change moves the end to 30 minutes later and drops any end
                    // time the user had chosen (09:45 gives 10:15). Near midnight the sum can
                    // reach or pass 24:00, for example 23:45 gives 24:15, and any exception is
                    // caught and reported below.
                    EndTimePicker.Time = StartTimePicker.Time.Add(TimeSpan.FromMinutes(30));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void EndTimePicker_PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // An end time earlier than the start is pushed to one minute after it, so start
                // 14:00 with a picked end of 13:30 becomes 14:01. Setting it raises this handler
                // again, but 14:01 is not earlier than 14:00, so the handler stops there.
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName && (sender as TimePicker).Time < StartTimePicker.Time)
                {
                    EndTimePicker.Time = StartTimePicker.Time.Add(TimeSpan.FromMinutes(1));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void MultiStartDatePicker_OnDateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            // Only when the new start date passes the current end date is the end moved to the
            // next day and its minimum raised. For example, an end on day 3 with a start picked on
            // day 5 gives an end on day 6 with a minimum of day 5.
            if (MultiEndDatePicker.Date < e.NewDate)
            {
                MultiEndDatePicker.Date = e.NewDate.AddDays(1);
                MultiEndDatePicker.MinimumDate = e.NewDate;
            }
        }

        async void EditEventButton_OnClickedAsync(System.Object sender, System.EventArgs e)
        {
            IProgressDialog dlgLoading = null;
            try
            {
                // The entry's fields are overwritten before validation, so they keep the form
                // values even when a check below returns early.
                _entry.Subject = Subject.Text.TrimSafe();
                _entry.Notes = Notes.Text.TrimSafe();

                // Set Start/End UTC time from the date/time pickers
                if (_entry.IsMultiDay)
                {
                    // The midnight date plus the picked time of day gives the local moment.
                    // ConvertTimeToUtc treats a Local or Unspecified kind as local time.
                    _entry.DisplayStartTime = MultiStartDatePicker.Date.Add(MultiStartTimePicker.Time);
                    _entry.StartTime = TimeZoneInfo.ConvertTimeToUtc(_entry.DisplayStartTime);

                    _entry.DisplayEndTime = MultiEndDatePicker.Date.Add(MultiEndTimePicker.Time);
                    _entry.EndTime = TimeZoneInfo.ConvertTimeToUtc(_entry.DisplayEndTime);
                }
                else
                {
                    _entry.DisplayStartTime = EventDatePicker.Date.Add(StartTimePicker.Time);
                    _entry.StartTime = TimeZoneInfo.ConvertTimeToUtc(_entry.DisplayStartTime);

                    // Start and end share the same date here, so the time-picker handlers are what
                    // keep the end after the start.
                    _entry.DisplayEndTime = EventDatePicker.Date.Add(EndTimePicker.Time);
                    _entry.EndTime = TimeZoneInfo.ConvertTimeToUtc(_entry.DisplayEndTime);
                }

                // Subject required
                if (string.IsNullOrEmpty(_entry.Subject))
                {
                    await AlertHelper.DisplayAlertAsync(this, "Subject required", "New Events require a subject.", "OK");
                    return;
                }

                // Equal start and end times pass this check.
                if (_entry.StartTime > _entry.EndTime)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Invalid Event Start/End", "An Event's ending time should be after its starting time.", "OK");
                    return;
                }

                // Show Spinner accordingly when posting
                dlgLoading = UserDialogs.Instance.Loading("");

                // Only the UTC times are sent. The spinner shown above stays up until the finally
                // block.
                IRestResponse response = await RestHelper.UpdateCalendarEventAsync(AppSettings.AuthToken, _entry.ItemID, _entry.Subject, _entry.Notes, _entry.StartTime, _entry.EndTime);

                // Alert if unsuccessful
                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    // A status other than Completed means no HTTP response was received, so the
                    // status codes are checked only after this.
                    await AlertHelper.DisplayConnectionErrorAlert(this);
                    return;
                }
                // Update Page (Unauthorized)
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Session Expired", "Your session has expired. Please re-login to renew your session.", "OK");
                    return;
                }
                // Update Page (Success or Failure)
                else if (response.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Error Posting Conversation", "There was a problem posting the new conversation. Please check your data connection and try again.", "OK");
                    return;
                }
                // Response OK
                else
                {
                    // Set the event times back to the local display times
                    _entry.StartTime = _entry.DisplayStartTime;
                    // The local times are put back so the parent page shows the entry in local
                    // time; the UTC values were needed only for the request.
                    _entry.EndTime = _entry.DisplayEndTime;
                    _entry.LastViewed = null;
                    _entry.LastEdited = DateTime.Now;
                    _entry.IsNew = true;

                    // Update the event list
                    if (_parent is IUpdateableCollectionPage<TPCalendarEntry>)
                    {
                        // The same mutated instance is added for the parent page to pick up when
                        // it refreshes.
                        _parent?.EditedItems.Add(_entry);
                    }

                    // Close the add event form and return to calendar view
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported in the background, and the user gets a generic alert.
                RaygunHelper.SendInBackground(ex);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while editing event. Our support team has been notified.", "OK");
            }
            finally
            {
                // Hide Spinner accordingly when posting
                if (dlgLoading != null)
                    dlgLoading.Hide();
            }
        }

        void OnNewCalendarEntry(Application sender, int itemID)
        {
            try
            {
                // All three message handlers only raise this reset flag and ignore the item ID.
                AppSettings.CalendarViewShouldReset = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void OnNewCalendarEntryEdit(Application sender, int itemID)
        {
            try
            {
                AppSettings.CalendarViewShouldReset = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void OnNewCalendarEntryDelete(Application sender, int itemID)
        {
            try
            {
                AppSettings.CalendarViewShouldReset = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
