/*
 * Edits an existing calendar appointment in one of three modes: a single occurrence, a whole
 * recurring series, or a plain event. The constructor fills the form from the appointment and only
 * then attaches the picker handlers. Those handlers keep the end at or after the start, and in
 * series mode any date or time change clears the repeat rule until a new one arrives through
 * SetRRule. On save, the click handler validates, builds the request for the active mode from the
 * form, sends it through CalendarApiService, and on success pops the page and hands the updated
 * appointment back to the parent EventPage. The category colour arrives through the "SetCategory"
 * message while the page is subscribed.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Models.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Helpers;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEventPage : JaltaRix.TPControls.BaseContentPage, JaltaRix.Interfaces.IEventBuildingPage
    {
        #region Properties

        /// <summary>
        /// Resolved from the service provider in the constructor and used for every edit call and
        /// the follow-up colour call.
        /// </summary>
        private readonly CalendarApiService _calendarApiService;
        /// <summary>
        /// Colour Name (not display name or hex) that goes into every request; seeded from the
        /// appointment by the constructor's SetCategory call.
        /// </summary>
        private string SelectedColor { get; set; }
        private AgendaAppointment Appointment { get; set; }
        /// <summary>
        /// Occurrence mode is checked before series mode when saving, so if both flags are true the
        /// occurrence path wins.
        /// </summary>
        private bool EditingOccurrence { get; set; }
        private bool EditingSeries { get; set; }
        private EventPage ParentPage { get; set; }
        /// <summary>
        /// Repeat rule sent with a series edit; emptied by ResetRRule and replaced by SetRRule, and
        /// series validation fails while it is empty.
        /// </summary>
        private string RRule { get; set; }
        /// <summary>
        /// Last day of the series; EditSeriesRequestFromForm extends it to 23:59 of that day before
        /// sending.
        /// </summary>
        private DateTime UntilDateTime { get; set; }

        #endregion

        #region Constructor

        public EditEventPage(EventPage parent, AgendaAppointment appointment, bool editOccurrence = false, bool editSeries = false) : base(true, false)
        {
            // The service is fetched before InitializeComponent, so it is available to any handler
            // the XAML raises.
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            InitializeComponent();

            //Set min and max date pickers for #588
            StartDatePicker.MaximumDate = DateTime.Now.AddYears(10);
            // Both pickers are limited to ten years either side of the current time.
            StartDatePicker.MinimumDate = DateTime.Now.AddYears(-10);
            EndDatePicker.MaximumDate = DateTime.Now.AddYears(10);
            EndDatePicker.MinimumDate = DateTime.Now.AddYears(-10);

            //Date format #748
            StartDatePicker.Format = "dddd, " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            // Prefixes the weekday name to the current culture's short date pattern.
            EndDatePicker.Format = "dddd, " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            ParentPage = parent;
            Appointment = appointment;
            EditingOccurrence = editOccurrence;
            EditingSeries = editSeries;

            //Color
            var colorName = CalendarColor.NameFromColor(appointment.ColorName);
            // Rebuilds a CalendarColor from the appointment so SetCategory can show the existing
            // category and record its name as the starting SelectedColor.
            CalendarColor color = new CalendarColor()
            {
                DisplayName = colorName,
                Name = appointment.ColorName,
                HexColor = appointment.Color
            };

            SetCategory(color);
            
            //set fields
            EventNameEntry.Text = Appointment.Name;
            DetailsEntry.Text = Appointment.Description;
            RRule = Appointment.RRule;

            // An occurrence shows its own Apt times; the event and series modes show the Entry
            // times of the underlying entry.
            if (editOccurrence)
            {
                StartDatePicker.Date = Appointment.AptStartDateTime.Date;
                StartTimePicker.Time = Appointment.AptStartDateTime.TimeOfDay;
                EndDatePicker.Date = Appointment.AptEndDateTime.Date;
                EndTimePicker.Time = Appointment.AptEndDateTime.TimeOfDay;
            }
            else
            {
                StartDatePicker.Date = Appointment.EntryStartDateTime.Date;
                StartTimePicker.Time = Appointment.EntryStartDateTime.TimeOfDay;
                EndDatePicker.Date = Appointment.EntryEndDateTime.Date;
                EndTimePicker.Time = Appointment.EntryEndDateTime.TimeOfDay;
            }

            //all day
            if (Appointment.IsAllDay == true)
            {
                // All-day events hide the end and time inputs, and copying the start into the end
                // keeps the start/end comparisons in the handlers equal rather than inverted.
                EndDateStackLayout.IsVisible = false;
                StartTimeStackLayout.IsVisible = false;
                EndTimeStackLayout.IsVisible = false;
                EndDatePicker.Date = StartDatePicker.Date;
                EndTimePicker.Time = StartTimePicker.Time;
            }

            //hide the recurrence layout if editing an occurrence, and make the event name not editable, and setting the colors to the standard disabled colors. TP-538
            if (EditingOccurrence || Appointment.IsException == true)
            {
                // Occurrences and existing exceptions cannot change their rule or name, so the
                // recurrence row is hidden and the name field is greyed out.
                RecurrenceLayout.IsVisible = false;
                EventNameEntry.IsEnabled = false;
                EventNameFrame.BorderColor = Color.Gray;
                EventNameFrame.BackgroundColor = Color.LightGray;
                EventNameLabel.TextColor = Color.Gray;
            }
            else if (EditingSeries)
            {
                RecurrenceLayout.IsVisible = true;

                // With no until value, the entry's end stands in, so UntilDateTime is never left
                // at its default in series mode; the English rule text is only filled in when a
                // real until exists.
                UntilDateTime = Appointment.EntryUntil ?? Appointment.EntryEndDateTime;

                if (Appointment.EntryUntil != null)
                {
                    RRuleEnglishLabel.Text = ALRITRA.Core.Helpers.CalendarHelper.EnglishFromRRule(Appointment.RRule, Appointment.EntryUntil.Value.ToShortDateString());
                }
            }

            // Handlers are attached after all fields are populated, so filling the form does not
            // fire them and does not clear the repeat rule in series mode.
            StartDatePicker.DateSelected += StartDatePicker_DateSelected;
            StartTimePicker.PropertyChanged += StartTimePicker_PropertyChanged;
            EndDatePicker.DateSelected += EndDatePicker_DateSelected;
            EndTimePicker.PropertyChanged += EndTimePicker_PropertyChanged;
        }

        #endregion

        #region Subscribe to listeners

        public override void SubscribeToEvents()
        {
            // While subscribed, any "SetCategory" message from Application.Current carrying a
            // CalendarColor replaces the chosen category.
            MessagingCenter.Subscribe<Application, CalendarColor>(Application.Current, "SetCategory", (sender, color) =>
            {
                SetCategory(color);
            });
        }

        public override void UnsubscribeFromEvents()
        {
            // Removes the handler so the page stops reacting to colour choices once it is no
            // longer active.
            MessagingCenter.Unsubscribe<Application, CalendarColor>(Application.Current, "SetCategory");
        }

        #endregion

        #region Fields Validation

        /// <summary>
        /// True paints the name label and border red on a grey background; false restores black
        /// text, the default grey border and a transparent background.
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
        /// Only the colours change; the click handler runs PerformValidation again itself, so a
        /// grey button still receives taps but saves nothing.
        /// </summary>
        private void SetCreateEventButtonEnabled(bool fieldsPassValidation)
        {
            //enabled = BG: AppTeal, Label: white
            //disabled = BG: Light Gray, Label: white
            Device.BeginInvokeOnMainThread(() =>
            {
                if (fieldsPassValidation)
                {
                    CreateEventButton.BackgroundColor = Color.FromHex("#0A6968");
                    CreateEventButtonLabel.TextColor = Color.White;
                }
                else
                {
                    CreateEventButton.BackgroundColor = Color.LightGray;
                    CreateEventButtonLabel.TextColor = Color.White;
                }
            });
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Builds the plain event request and also writes the edited values into Appointment, which
        /// is what the parent page receives after a successful save.
        /// </summary>
        private EditEventRequest EditEventRequestFromForm()
        {
            EditEventRequest request = new EditEventRequest()
            {
                ItemID = Appointment.ItemID
            };

            // An empty name or notes field leaves the request property unset and the appointment's
            // old value untouched.
            if (!string.IsNullOrEmpty(EventNameEntry.Text))
            {
                request.Subject = EventNameEntry.Text;
                Appointment.Name = request.Subject;
            }

            if (!string.IsNullOrEmpty(DetailsEntry.Text))
            {
                request.Notes = DetailsEntry.Text;
                Appointment.Description = request.Notes;
            }

            // The date picker's Date is midnight, so adding the time picker's TimeSpan gives the
            // local wall-clock start.
            DateTime start = StartDatePicker.Date.Add(StartTimePicker.Time);
            Appointment.AptStartDateTime = start;

            // Timed events are sent in UTC and all-day events as unconverted local values; for
            // example, 10:00 at UTC+2 is sent as the ticks of 08:00 UTC. Appointment keeps the
            // local value.
            if (!Appointment.IsAllDay)
            {
                start = TimeZoneInfo.ConvertTimeToUtc(start, TimeZoneInfo.Local);
            }

            request.StartTimeTicks = start.Ticks.ToString();

            DateTime end = EndDatePicker.Date.Add(EndTimePicker.Time);
            Appointment.AptEndDateTime = end;

            if (!Appointment.IsAllDay)
            {
                end = TimeZoneInfo.ConvertTimeToUtc(end, TimeZoneInfo.Local);
            }

            request.EndTimeTicks = end.Ticks.ToString();
            request.Color = SelectedColor;            
            Appointment.ColorName = SelectedColor;

            return request;
        }

        /// <summary>
        /// Exceptions are reported in the background and turned into a null result; HandleEditEvent
        /// then fails on result.Success inside its own try, which still clears the spinner.
        /// </summary>
        private async Task<ApiRequestResult<EditEventResult, EditEventError>> EditEvent(EditEventRequest request)
        {
            try
            {
                var result = await _calendarApiService.EditEventAsync(request);
                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the series request with the local time zone id so the rule can be tied to the
        /// zone the series was created in, and mirrors the rule, until date and colour into
        /// Appointment.
        /// </summary>
        private EditSeriesRequest EditSeriesRequestFromForm()
        {
            EditSeriesRequest request = new EditSeriesRequest()
            {
                ItemID = Appointment.ItemID,
                CreatedInTimeZone = TimeZoneInfo.Local.Id.ToString()
            };

            if (!string.IsNullOrEmpty(EventNameEntry.Text))
            {
                request.Subject = EventNameEntry.Text;
                Appointment.Name = request.Subject;
            }

            if (!string.IsNullOrEmpty(DetailsEntry.Text))
            {
                request.Notes = DetailsEntry.Text;
                Appointment.Description = request.Notes;
            }

            DateTime start = StartDatePicker.Date.Add(StartTimePicker.Time);
            Appointment.AptStartDateTime = start;

            DateTime end = EndDatePicker.Date.Add(EndTimePicker.Time);
            Appointment.AptEndDateTime = end;

            // The series runs through the whole last day; an until of 08:30 on any day becomes
            // 23:59 on that same day.
            DateTime until = UntilDateTime.Date.AddHours(23).AddMinutes(59);

            if (!Appointment.IsAllDay)
            {
                start = TimeZoneInfo.ConvertTimeToUtc(start, TimeZoneInfo.Local);
                end = TimeZoneInfo.ConvertTimeToUtc(end, TimeZoneInfo.Local);
                // All three values are converted together, so a timed series sends start, end and
                // until in UTC while an all-day series sends them all as local values.
                until = TimeZoneInfo.ConvertTimeToUtc(until, TimeZoneInfo.Local);
            }

            request.StartTimeTicks = start.Ticks.ToString();
            request.EndTimeTicks = end.Ticks.ToString();
            request.UntilTicks = until.Ticks.ToString();
            request.Color = SelectedColor;
            // DTStartTicks is the start date at local midnight and is never converted, unlike
            // StartTimeTicks.
            request.DTStartTicks = StartDatePicker.Date.Ticks.ToString();
            request.RRule = RRule;
            Appointment.RRule = RRule;
            // EntryUntil keeps the picked until value, not the 23:59 value that was sent.
            Appointment.EntryUntil = UntilDateTime;
            Appointment.ColorName = SelectedColor;

            return request;
        }

        private async Task<ApiRequestResult<EditSeriesResult, EditSeriesError>> EditSeries(EditSeriesRequest request)
        {
            try
            {
                var result = await _calendarApiService.EditSeriesAsync(request);
                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the occurrence request; the name is never sent because occurrence mode disables
        /// the name field. Any exception is reported and yields a null request.
        /// </summary>
        private EditOccurenceRequest EditOccurrenceRequestFromForm()
        {
            //request data
            try
            {
                EditOccurenceRequest request = new EditOccurenceRequest()
                {
                    ItemId = Appointment.ItemID
                };

                //change the appointment to be an exception
                Appointment.IsException = true;
                // These flags change before the request is sent, so the in-memory appointment is
                // marked as an exception even if the save later fails.
                Appointment.IsRepeating = false;

                if (!string.IsNullOrEmpty(DetailsEntry.Text))
                {
                    request.Notes = DetailsEntry.Text;
                    Appointment.Description = request.Notes;
                }

                // The occurrence is identified by the appointment's original entry start, not the
                // picker values, and is converted to UTC like the other times for timed events.
                DateTime occurrenceTime = Appointment.EntryStartDateTime;

                if (!Appointment.IsAllDay)
                {
                    occurrenceTime = TimeZoneInfo.ConvertTimeToUtc(occurrenceTime, TimeZoneInfo.Local);
                }

                request.OccurenceDateTimeTicks = occurrenceTime.Ticks.ToString();

                DateTime start = StartDatePicker.Date.Add(StartTimePicker.Time);
                Appointment.AptStartDateTime = start;

                if (!Appointment.IsAllDay)
                {
                    start = TimeZoneInfo.ConvertTimeToUtc(start, TimeZoneInfo.Local);
                }

                request.StartTimeTicks = start.Ticks.ToString();

                DateTime end = EndDatePicker.Date.Add(EndTimePicker.Time);
                Appointment.AptEndDateTime = end;

                if (!Appointment.IsAllDay)
                {
                    end = TimeZoneInfo.ConvertTimeToUtc(end, TimeZoneInfo.Local);
                }
                else
                {
                    // All-day occurrences send an end equal to the start; the end picker is hidden
                    // in that case and is ignored here.
                    end = start;
                }

                request.EndTimeTicks = end.Ticks.ToString();
                request.Color = SelectedColor;
                return request;
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends the occurrence edit and, on success, sets the colour in a second call on the
        /// returned EventID, then copies the colour the server reports into Appointment. Any
        /// exception from either call is reported and gives a null result.
        /// </summary>
        private async Task<ApiRequestResult<EditOccurenceResult, EditOccurenceError>> EditOccurence(EditOccurenceRequest request)
        {
            try
            {
                //Edit the occurrence
                var result = await _calendarApiService.EditOccurenceAsync(request);

                // The colour call only runs after a successful edit, because it needs the EventID
                // from that result.
                if (result.Success == true)
                {
                    //set the color of the event because editing the occurrence doesn't appear to set the color - TP-743
                    var colorRequest = new SetEventColorRequest()
                    {
                        Color = request.Color,
                        ItemId = result.Value.EventID
                    };

                    var colorResult = await _calendarApiService.SetEventColorAsync(colorRequest);
                    Appointment.ColorName = colorResult.Value.Color;
                    Appointment.Color = AppCommonHelper.ColorFromString(colorResult.Value.Color, false);
                }

                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// On success the spinner is cleared, the page is popped, and only then does the parent
        /// page get the updated appointment. On failure only the spinner is cleared and the page
        /// stays open.
        /// </summary>
        private async Task HandleEditEvent(ApiRequestResult<EditEventResult, EditEventError> result)
        {
            try
            {
                if (result.Success)
                {
                    ClearPopupLoadingSpinner();
                    await Navigation.PopAsync();
                    ParentPage.SetAgendaDetails(Appointment, true);
                }
                else
                {
                    ClearPopupLoadingSpinner();
                }
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same flow as HandleEditEvent, for the series result.
        /// </summary>
        private async Task HandleEditSeries(ApiRequestResult<EditSeriesResult, EditSeriesError> result)
        {
            try
            {
                if (result.Success)
                {
                    ClearPopupLoadingSpinner();
                    await Navigation.PopAsync();
                    ParentPage.SetAgendaDetails(Appointment, true);
                }
                else
                {
                    ClearPopupLoadingSpinner();
                }
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same flow as HandleEditEvent, for the occurrence result.
        /// </summary>
        private async Task HandleEditOccurrence(ApiRequestResult<EditOccurenceResult, EditOccurenceError> result)
        {
            try
            {
                if (result.Success)
                {
                    ClearPopupLoadingSpinner();
                    await Navigation.PopAsync();
                    ParentPage.SetAgendaDetails(Appointment, true);
                }
                else
                {
                    ClearPopupLoadingSpinner();
                }
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Because this is async void, every step sits inside the try so that no exception escapes
        /// the event handler.
        /// </summary>
        private async void EditEventButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Stops before showing the spinner, so a failed validation leaves the form as it
                // is with the error styling from PerformValidation.
                if (!PerformValidation())
                {
                    return;
                }

                ShowPopupLoadingSpinner("Saving changes..");

                // Each branch builds its request from the form, sends it, and passes the result to
                // the matching handler, which clears the spinner shown above.
                if (EditingOccurrence == true)
                {
                    var request = EditOccurrenceRequestFromForm();
                    var result = await EditOccurence(request);
                    await HandleEditOccurrence(result);
                }
                else if (EditingSeries == true)
                {
                    var request = EditSeriesRequestFromForm();
                    var result = await EditSeries(request);
                    await HandleEditSeries(result);
                }
                else
                {
                    var request = EditEventRequestFromForm();
                    var result = await EditEvent(request);
                    await HandleEditEvent(result);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        //NAME
        private void NameEntry_Completed(object sender, EventArgs e)
        {
            //change the focus to the next field #690
            DetailsEntry.Focus();
            // Validating when the name is completed updates the name error style and the save
            // button colour straight away.
            PerformValidation();
        }

        private async void NameEntry_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(EventNameLabel, ScrollToPosition.MakeVisible, true);
        }

        //DETAILS
        private async void DetailsEntry_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(DetailsLabel, ScrollToPosition.MakeVisible, true);
        }

        //START DATE
        private async void StartDatePicker_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(StartDateLabel, ScrollToPosition.MakeVisible, true);
        }

        //START TIME
        private async void StartTimePicker_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(StartTimeLabel, ScrollToPosition.MakeVisible, true);
        }

        //END DATE
        private async void EndDatePicker_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(EndDateLabel, ScrollToPosition.MakeVisible, true);
        }

        //END TIME
        private async void EndTimePicker_Focused(object sender, FocusEventArgs e)
        {
            await CreateEventScrollView.ScrollToAsync(EndTimeLabel, ScrollToPosition.MakeVisible, true);
        }

        //CATEGORY
        private async void Category_Tapped(object sender, EventArgs e)
        {
            // Passes the current colour name to the picker; the choice comes back through the
            // "SetCategory" message handled in SubscribeToEvents.
            var page = new ColorPickerPopup(SelectedColor);
            await ShowPopupPageAsync(page);
        }

        private void StartDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // If the new start is later than the current end, the end is moved to the new date at
            // the start time plus one minute, which keeps end after start. For example, a start at
            // 10:00 puts the end at 10:01. Near midnight the added minute rolls the end onto the
            // next day.
            if (GetEndDateTime() < GetStartDateTime())
            {
                DateTime newEnd = GetStartDateTime().AddMinutes(1);
                EndDatePicker.Date = newEnd.Date;
                EndTimePicker.Time = newEnd.TimeOfDay;
            }

            EndDatePicker.MinimumDate = e.NewDate;

            if (EditingSeries == true)
            {
                ResetRRule();
            }
        }

        /// <summary>
        /// PropertyChanged fires for every property of the picker, so only "Time" changes are
        /// handled.
        /// </summary>
        private void StartTimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Time")
            {
                return;
            }

            // Same rule as for the start date; for example, a start of 23:59 with an earlier end
            // moves the end to 00:00 on the next day.
            if (GetEndDateTime() < GetStartDateTime())
            {
                DateTime newEnd = GetStartDateTime().AddMinutes(1);
                EndDatePicker.Date = newEnd.Date;
                EndTimePicker.Time = newEnd.TimeOfDay;
            }

            // Keeps the end date picker from going before the start date after a time change.
            EndDatePicker.MinimumDate = GetStartDateTime().Date;

            if (EditingSeries == true)
            {
                //tell the user that because the event changed, we have to reset the repeat rule
                ResetRRule();
            }
        }

        /// <summary>
        /// An end moved before the start pulls the start back to the end's date and time, so the
        /// two become equal rather than one minute apart.
        /// </summary>
        private void EndDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (GetEndDateTime() < GetStartDateTime())
            {
                // For example, a start of 14:00 on one day with the end date moved to the day
                // before becomes a start of 14:00 on that earlier day.
                StartDatePicker.Date = e.NewDate;
                StartTimePicker.Time = EndTimePicker.Time;
            }

            if (EditingSeries == true)
            {
                //tell the user that because the event changed, we have to reset the repeat rule
                ResetRRule();
            }
        }

        /// <summary>
        /// PropertyChanged fires for every property of the picker, so only "Time" changes are
        /// handled.
        /// </summary>
        private void EndTimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Time")
            {
                return;
            }

            // An end time earlier than the start moves the start to the end's date and time; with
            // a start of 15:00 and an end set to 09:00 on the same day, both become 09:00.
            if (GetEndDateTime() < GetStartDateTime())
            {
                StartDatePicker.Date = GetEndDateTime().Date;
                StartTimePicker.Time = EndTimePicker.Time;
            }

            if (EditingSeries == true)
            {
                //tell the user that because the event changed, we have to reset the repeat rule
                ResetRRule();
            }
        }

        private async void RecurrenceLayout_Tapped(object sender, EventArgs e)
        {
            try
            {
                // All-day events pass the start date as both bounds, because their end picker is
                // hidden and mirrors the start.
                var page = new RRulePickerPopup(this, StartDatePicker.Date, Appointment.IsAllDay == true ? StartDatePicker.Date : EndDatePicker.Date);
                await ShowPopupPageAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region TPColorPickerPopup

        /// <summary>
        /// Records the colour name for requests at once, but updates the visible name and swatch on
        /// the main thread.
        /// </summary>
        private void SetCategory(CalendarColor color)
        {
            //Selected Color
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
        /// Stores a new rule and until date, shows the rule as English text, hides the reset
        /// warning and revalidates, which lets a series save again once the rule is not empty.
        /// </summary>
        public void SetRRule(string rRule, DateTime until)
        {
            try
            {
                RecurrenceLayout.IsVisible = true;
                RRule = rRule;
                UntilDateTime = until;
                RRuleEnglishLabel.Text = RRuleEnglishLabel.Text = ALRITRA.Core.Helpers.CalendarHelper.EnglishFromRRule(RRule, until.ToShortDateString());
                RepeatRuleWarningLayout.IsVisible = false;
                PerformValidation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region DateTime

        /// <summary>
        /// Empties the rule and resets until to the current end, then shows the warning; in series
        /// mode PerformValidation now fails until SetRRule supplies a new rule.
        /// </summary>
        public void ResetRRule()
        {
            try
            {
                RRule = string.Empty;
                UntilDateTime = GetEndDateTime();
                RRuleEnglishLabel.Text = "Tap to add new repeat rules";
                RepeatRuleWarningLayout.IsVisible = true;
                PerformValidation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Date is midnight, so adding the time gives the local end as shown in the pickers.
        /// </summary>
        private DateTime GetEndDateTime()
        {
            return EndDatePicker.Date.Add(EndTimePicker.Time);
        }

        /// <summary>
        /// Date is midnight, so adding the time gives the local start as shown in the pickers.
        /// </summary>
        private DateTime GetStartDateTime()
        {
            return StartDatePicker.Date.Add(StartTimePicker.Time);
        }

        #endregion

        #region Perform Validation

        /// <summary>
        /// Runs every check rather than stopping at the first failure, so both the name error style
        /// and the button colour always reflect the current form.
        /// </summary>
        private bool PerformValidation()
        {
            bool fieldsPassValidation = true;

            if (!AppCommonHelper.ValidateString(EventNameEntry.Text, 1))
            {
                fieldsPassValidation = false;
                //show error
                ShowEventNameErrorState(true);
            }
            else
            {
                ShowEventNameErrorState(false);
            }
            
            // Only series mode requires a repeat rule; a plain event or an occurrence passes with
            // an empty RRule.
            if (EditingSeries == true && String.IsNullOrEmpty(RRule))
            {
                fieldsPassValidation = false;
            }

            // The button colour and the returned value always agree, and the click handler uses
            // the return value to decide whether to save.
            SetCreateEventButtonEnabled(fieldsPassValidation);
            return fieldsPassValidation;
        }

        #endregion
    }
}
