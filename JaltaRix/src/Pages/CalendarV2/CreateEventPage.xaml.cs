/*
 * Collects a new calendar event's name, notes, category colour, start and end dates and times,
 * all-day flag and optional repeat rule, and sends it through the calendar API service. The picker
 * change handlers keep the end at or after the start, and they allow repeating only for spans of
 * up to 40320 minutes. The repeat rule and its end date come in through the public SetRRule, and
 * RRulePickerPopup is built with this page. The category colour comes in as a "SetCategory"
 * message while the page is subscribed. On create, the form becomes a request (timed events are
 * converted from local time to UTC ticks), and success flags the parent agenda page for refresh
 * and pops this page.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateEventPage : BaseContentPage, IEventBuildingPage
    {
        /// <summary>
        /// Resolved once from the app's service provider and used only by CreateEvent.
        /// </summary>
        private readonly CalendarApiService _calendarApiService;
        /// <summary>
        /// Set by SetRRule and cleared to an empty string when the repeat toggle is turned off;
        /// Popup_Disappearing treats null or empty as "no rule chosen".
        /// </summary>
        private string RRule { get; set; }
        /// <summary>
        /// Holds the last date the repeat rule runs to; only its date part is used, stretched to
        /// 23:59 when the request is built.
        /// </summary>
        private DateTime UntilDateTime { get; set; }
        /// <summary>
        /// Colour name sent in the request; starts as "cerulean" and is replaced by SetCategory.
        /// </summary>
        private string SelectedColor { get; set; }
        /// <summary>
        /// On success, its RefreshEvents flag is set before this page is popped.
        /// </summary>
        private AgendaPage ParentPage { get; set; }
        /// <summary>
        /// The start time is set to now, and the end is set to 30 minutes later; if that crosses
        /// midnight (for example 23:45 gives 00:15), the end date moves to the next day.
        /// </summary>
        public CreateEventPage(AgendaPage parent) : base(true, false)
        {
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            InitializeComponent();
            ParentPage = parent;

            SelectedColor = "cerulean";

            DateTime currentDateTime = DateTime.Now;
            StartTimePicker.Time = currentDateTime.TimeOfDay;

            DateTime endTime = currentDateTime.Add(TimeSpan.FromMinutes(30));
            if (endTime.Date > currentDateTime.Date)
            {
                EndDatePicker.Date = endTime.Date;
            }

            EndTimePicker.Time = endTime.TimeOfDay;


            // Both date pickers are limited to ten years either side of the moment the page is
            // built.
            StartDatePicker.MaximumDate = DateTime.Now.AddYears(10);
            StartDatePicker.MinimumDate = DateTime.Now.AddYears(-10);
            EndDatePicker.MaximumDate = DateTime.Now.AddYears(10);
            EndDatePicker.MinimumDate = DateTime.Now.AddYears(-10);
            // Puts the full weekday name in front of the culture's short date pattern.
            StartDatePicker.Format = "dddd, " + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            EndDatePicker.Format = "dddd, " + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        /// <summary>
        /// Listens on Application.Current, so UnsubscribeFromEvents must undo it with the same
        /// sender and message name, or the handler stays registered.
        /// </summary>
        public override void SubscribeToEvents()
        {
            MessagingCenter.Subscribe<Application, CalendarColor>(Application.Current, "SetCategory", (sender, color) =>
            {
                SetCategory(color);
            });
        }

        public override void UnsubscribeFromEvents()
        {
            MessagingCenter.Unsubscribe<Application, CalendarColor>(Application.Current, "SetCategory");
        }

        /// <summary>
        /// True shows the name field in red on grey; false restores the normal look. The change is
        /// made on the main thread.
        /// </summary>
        private void ShowEventNameErrorState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                EventNameLabel.TextColor = value ? Color.Red : Color.Black;
                EventNameFrame.BorderColor = value ? Color.Red : Color.FromHex("#979797");
                EventNameFrame.BackgroundColor = value ? Color.LightGray : Color.Transparent;
            });
        }

        /// <summary>
        /// Changes only the button's colours; whether it can be pressed is set by
        /// CreateButton_Clicked and HandleCreateEventResults.
        /// </summary>
        private void SetCreateEventButtonEnabled(bool fieldsPassValidation)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CreateEventButton.BackgroundColor = fieldsPassValidation ? Color.FromHex("#0A6968") : Color.LightGray;
                CreateEventButtonLabel.TextColor = Color.White;
            });
        }

        /// <summary>
        /// Called after every date or time change so a rule chosen for the old times can't be kept.
        /// Turning the toggle off runs the off branch of RepeatToggle_Toggled, which hides the rule
        /// and clears RRule.
        /// </summary>
        private void ResetRepeatToggleState()
        {
            if (RepeatToggle.IsToggled)
            {
                RepeatToggle.IsToggled = false;
            }
            double totalMinutes = (GetEndDateTime() - GetStartDateTime()).TotalMinutes;

            // 40320 minutes is 28 days. A 3-day event (4320 minutes) can repeat, while a 29-day
            // one (41760 minutes) cannot.
            RepeatToggle.IsEnabled = totalMinutes <= 40320; //Only allowing RRules for events shorter than 4 weeks
        }
        /// <summary>
        /// An empty name shows the error state and returns before the button is disabled, so the
        /// user can fix it and press again. Otherwise the button is disabled until
        /// HandleCreateEventResults re-enables it on failure, which blocks a second submit while
        /// the call is running.
        /// </summary>
        private async void CreateButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(EventNameEntry.Text))
                {
                    ShowEventNameErrorState(true);
                    await CreateEventScrollView.ScrollToAsync(EventNameLabel, ScrollToPosition.Start, true);
                    return;
                }
                else
                {
                    ShowEventNameErrorState(false);
                }

                CreateEventButton.IsEnabled = false;

                ShowPopupLoadingSpinner("Creating event..");

                //Call service method, handle response
                CreateEventRequest request = CreateEventRequestFromForm(RepeatToggle.IsToggled);

                // Gives null if the service call threw; HandleCreateEventResults treats that as a
                // failure.
                ApiRequestResult<CreateEventResult, CreateEventError> results = await CreateEvent(request);

                await HandleCreateEventResults(results);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        /// <summary>
        /// Pressing return in the name field moves focus on to the details field.
        /// </summary>
        private void NameEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                DetailsEntry.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Focusing the name clears any earlier error state and scrolls the field to the top.
        /// </summary>
        private async void NameEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ShowEventNameErrorState(false);
                await CreateEventScrollView.ScrollToAsync(EventNameLabel, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void DetailsEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                await CreateEventScrollView.ScrollToAsync(DetailsLabel, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void StartDatePicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                await CreateEventScrollView.ScrollToAsync(StartDateLabel, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void StartTimePicker_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(StartTimeLabel, ScrollToPosition.Start, true);
        }

        private async void EndDatePicker_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(EndDateLabel, ScrollToPosition.Start, true);
        }

        private async void EndTimePicker_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(EndTimeLabel, ScrollToPosition.Start, true);
        }

        /// <summary>
        /// The popup starts on the current colour, and the choice comes back through the
        /// "SetCategory" message to SetCategory.
        /// </summary>
        private async void Category_Tapped(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new ColorPickerPopup(SelectedColor));
        }

        /// <summary>
        /// When all-day is on, the end date just follows the start date. Otherwise an end that now
        /// falls before the start is moved to one minute after it: a start moved to 09:00 on a day
        /// past the end gives an end of 09:01 that day.
        /// </summary>
        private void StartDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                if (AllDaySwitch.IsToggled)
                {
                    EndDatePicker.Date = e.NewDate;
                }
                else
                {
                    if (GetEndDateTime() < GetStartDateTime())
                    {
                        DateTime newEndDateTime = GetStartDateTime().AddMinutes(1);
                        EndDatePicker.Date = newEndDateTime.Date;
                        EndTimePicker.Time = newEndDateTime.TimeOfDay;
                    }

                    // Stops the end picker offering dates before the new start date.
                    EndDatePicker.MinimumDate = e.NewDate;

                    ResetRepeatToggleState();
                }


            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        /// <summary>
        /// PropertyChanged fires for every property of the picker, so only changes to Time are
        /// handled.
        /// </summary>
        private void StartTimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != TimePicker.TimeProperty.PropertyName)
            {
                return;
            }

            if(GetEndDateTime() < GetStartDateTime())
            {
                DateTime newEndDateTime = GetStartDateTime().AddMinutes(1);
                EndDatePicker.Date = newEndDateTime.Date;
                EndTimePicker.Time = newEndDateTime.TimeOfDay;
            }

            // Keeps the end picker's earliest date at the start date after a time change.
            EndDatePicker.MinimumDate = GetStartDateTime().Date;

            ResetRepeatToggleState();
        }

        /// <summary>
        /// This is the reverse of the start handler: if the end is now before the start, the start
        /// is moved to the end's date and time, giving an event of zero length.
        /// </summary>
        private void EndDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                if (GetEndDateTime() < GetStartDateTime())
                {
                    StartDatePicker.Date = e.NewDate;
                    StartTimePicker.Time = EndTimePicker.Time;
                }

                ResetRepeatToggleState();

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same rule as EndDatePicker_DateSelected, applied when the end time changes.
        /// </summary>
        private void EndTimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != TimePicker.TimeProperty.PropertyName)
            {
                return;
            }

            if (GetEndDateTime() < GetStartDateTime())
            {
                StartDatePicker.Date = GetEndDateTime().Date;
                StartTimePicker.Time = EndTimePicker.Time;
            }

            ResetRepeatToggleState();
        }

        /// <summary>
        /// Runs when the watched view's visibility changes. The 250 ms wait happens on a
        /// thread-pool thread so the UI thread is not blocked, and then the scroll to the create
        /// button is queued back on the main thread.
        /// </summary>
        private async void RepeatRules_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsVisible")
                {
                    await Task.Run(() =>
                    {
                        //There seems to be a kind of race condition where even though the action is marked with Device.BeginInvokeOnMainThread, the scrolldown to the button can happen before the rruleenglish label has actually updated it's size.
                        //So this will sleep for a bit to give that thread time to finish then forcelayout the scrollview to avoid the race condition
                        System.Threading.Thread.Sleep(250);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CreateEventScrollView.ScrollToAsync(CreateEventButton, ScrollToPosition.End, true);
                        });

                    }).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// All-day hides the end date and both time pickers, and switching it on copies the start
        /// date to the end. ForceLayout makes the scroll view recompute its height after the hidden
        /// rows are removed.
        /// </summary>
        private void AllDaySwitch_Toggled(object sender, ToggledEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                EndDateStackLayout.IsVisible = !e.Value;
                StartTimeStackLayout.IsVisible = !e.Value;
                EndTimeStackLayout.IsVisible = !e.Value;

                if (e.Value)
                {
                    EndDatePicker.Date = StartDatePicker.Date;
                }

                //This is to accommodate for the missing bottom portion of the scrollview when hiding the time pickers
                CreateEventScrollView.ForceLayout();
            });

        }

        /// <summary>
        /// Passes date-only start and end values to the rule picker, unlike RepeatToggle_Toggled,
        /// which passes date plus time.
        /// </summary>
        private async void RecurrenceRules_Tapped(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new RRulePickerPopup(this, StartDatePicker.Date, EndDatePicker.Date));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// All-day events send midnight of the start date as both start and end, with no UTC
        /// conversion. Timed events convert local picker values to UTC before taking ticks. Every
        /// tick value is sent as a string, and a non-recurring request returns before any repeat
        /// fields are set.
        /// </summary>
        private CreateEventRequest CreateEventRequestFromForm(bool isRecurring = false)
        {
            CreateEventRequest request = new CreateEventRequest();

            if (!string.IsNullOrEmpty(EventNameEntry.Text))
            {
                request.Subject = EventNameEntry.Text;
            }

            if (!string.IsNullOrEmpty(DetailsEntry.Text))
            {
                request.Notes = DetailsEntry.Text;
            }

            // Lets the receiver know which local zone the entered times came from.
            request.CreatedInTimeZone = TimeZoneInfo.Local.Id;
            request.Color = SelectedColor;


            if (AllDaySwitch.IsToggled)
            {
                request.IsAllDay = true;
                request.StartTimeTicks = StartDatePicker.Date.Ticks.ToString();
                request.EndTimeTicks = StartDatePicker.Date.Ticks.ToString();

                if (!isRecurring)
                {
                    return request;
                }
                //Is An All Day Recurring Event
                request.DTStartTicks = StartDatePicker.Date.Ticks.ToString();
                // The until date is stretched to 23:59 so the last day itself is included; here it
                // stays in local time.
                request.UntilTicks = UntilDateTime.Date.AddHours(23).AddMinutes(59).Ticks.ToString();
                request.RRule = RRule;
            }
            else
            {
                DateTime startDateTime = StartDatePicker.Date.Add(StartTimePicker.Time);

                startDateTime = TimeZoneInfo.ConvertTimeToUtc(startDateTime, System.TimeZoneInfo.Local);

                request.StartTimeTicks = startDateTime.Ticks.ToString();

                DateTime endDateTime = EndDatePicker.Date.Add(EndTimePicker.Time);

                endDateTime = TimeZoneInfo.ConvertTimeToUtc(endDateTime, System.TimeZoneInfo.Local);

                request.EndTimeTicks = endDateTime.Ticks.ToString();

                if (!isRecurring)
                {
                    return request;
                }
                //Is A Not-All Day Recurring Event

                request.DTStartTicks = startDateTime.Date.Ticks.ToString(); //Note:this is done this way because a recursion, can only start on the same date as the event itself
                DateTime untilDateTime = UntilDateTime.Date.AddHours(23).AddMinutes(59);
                // The 23:59 until time is converted to UTC, the same as the start and end; at
                // UTC+2 it becomes 21:59 UTC.
                untilDateTime = TimeZoneInfo.ConvertTimeToUtc(untilDateTime, System.TimeZoneInfo.Local);
                request.UntilTicks = untilDateTime.Ticks.ToString();
                request.RRule = RRule;
            }



            return request;
        }

        /// <summary>
        /// Reports any exception and returns null instead of throwing, so the caller's result
        /// handling runs either way.
        /// </summary>
        private async Task<ApiRequestResult<CreateEventResult, CreateEventError>> CreateEvent(CreateEventRequest request)
        {
            try
            {
                var result = await _calendarApiService.CreateEventAsync(request);

                return result;
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Success needs a non-null result whose Success flag is set. Only failure re-enables the
        /// button and shows an alert. An exception here clears the spinner but leaves the button
        /// disabled.
        /// </summary>
        private async Task HandleCreateEventResults(ApiRequestResult<CreateEventResult, CreateEventError> result)
        {
            try
            {
                if (result != null && result.Success)
                {
                    _eventTrackingService.TrackCreatedCalendarEntry();
                    ClearPopupLoadingSpinner();
                    ParentPage.RefreshEvents = true;
                    await Navigation.PopAsync();
                }
                else
                {
                    ClearPopupLoadingSpinner();
                    CreateEventButton.IsEnabled = true;
                    ShowErrorAlert("Error Creating Event", "Please make sure you are connected to the internet and try again.");
                }
            }
            catch(Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Keeps Name for the request and shows DisplayName and HexColor in the category row on the
        /// main thread.
        /// </summary>
        private void SetCategory(CalendarColor color)
        {
            try
            {
                SelectedColor = color.Name;

                Device.BeginInvokeOnMainThread(() =>
                {
                    CategoryColorName.Text = color.DisplayName;
                    CategoryBoxView.Color = color.HexColor;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Stores the rule and its end date, then shows a plain-English description of the rule,
        /// using the end date's short date text, and shows the recurrence section. The layout is
        /// forced because the description can change the scroll view's height.
        /// </summary>
        public void SetRRule(string rRule, DateTime until)
        {
            try
            {
                RRule = rRule;
                UntilDateTime = until;

                Device.BeginInvokeOnMainThread(() =>
                {
                    RRuleEnglishLabel.Text = ALRITRA.Core.Helpers.CalendarHelper.EnglishFromRRule(RRule, until.ToShortDateString());

                    RecurrenceLayout.IsVisible = true;

                    //This is to accommodate for the extra space at the bottom of the scrollview when hiding the repeat rules
                    CreateEventScrollView.ForceLayout();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// On, the picker gets the start date and time plus the end date and time, or the start
        /// again when all-day is on. Disappearing is hooked so that closing without a rule turns
        /// the toggle back off. Off hides the rule and empties RRule.
        /// </summary>
        private async void RepeatToggle_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {

                if (e.Value)
                {
                    var popup = new RRulePickerPopup(this, StartDatePicker.Date + StartTimePicker.Time, AllDaySwitch.IsToggled ? StartDatePicker.Date + StartTimePicker.Time : EndDatePicker.Date + EndTimePicker.Time);
                    popup.Disappearing += Popup_Disappearing;
                    await ShowPopupPageAsync(popup);
                }
                else
                {
                    RecurrenceLayout.IsVisible = false;
                    RRule = string.Empty;
                }
                

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// If the popup closes with no rule stored, the toggle is switched off. This runs the off
        /// branch of RepeatToggle_Toggled, so the page never shows "repeat" without a rule.
        /// </summary>
        private void Popup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(RRule))
                {
                    RepeatToggle.IsToggled = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        /// <summary>
        /// Local date plus time-of-day with no time zone conversion; used only for ordering and
        /// span checks, not for the request.
        /// </summary>
        private DateTime GetEndDateTime()
        {
            return EndDatePicker.Date.Add(EndTimePicker.Time);
        }

        private DateTime GetStartDateTime()
        {
            return StartDatePicker.Date.Add(StartTimePicker.Time);
        }

        /// <summary>
        /// The validation result only recolours the create button through
        /// SetCreateEventButtonEnabled and is returned to the caller.
        /// </summary>
        private bool PerformValidation()
        {
            bool valid = AppCommonHelper.ValidateString(EventNameEntry.Text, 1);

            SetCreateEventButtonEnabled(valid);

            return valid;
        }
    }
}
