/*
 * Drives a form page that creates a calendar event or edits an existing event, a whole repeating
 * series or one occurrence of a series. The constructors set the mode, and InitPage dispatches to
 * one of four init methods. Each init method binds the date and time pickers to the form event on
 * the main thread, and detaches the picker handlers while bindings and initial times are applied.
 * While the user edits, the picker handlers keep end at or after start, refresh the repeat builder
 * in create mode and rewrite the schedule summary. On save, the page validates the name, copies
 * picker values into display and stored times, builds and sends the request for the mode through
 * the calendar API service, and on success updates the edited event and pops the page.
 */
using System;
using System.Timers;
using JaltaRix.Rebrand.Xaml.Components;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Models.Calendar;
using System.Threading.Tasks;
using System.Linq;
using ALRITRA.Core.Mobile;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Helpers;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Services.Api;

namespace JaltaRix.Rebrand.Pages.Calendar;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreateOrEditEventPage : BaseSubPage<CreateOrEditEventPageViewModel>
{
    /// <summary>
    /// Resolved from the app-wide service provider in both constructors; every API call made on
    /// save goes through this instance.
    /// </summary>
    private readonly CalendarApiService _calendarApiService;
    /// <summary>
    /// Constructor for a new event. It assigns no view model itself, and it stores the callback
    /// before InitializeComponent and InitPage so the callback is in place before any form setup is
    /// queued.
    /// </summary>
    public CreateOrEditEventPage(Action createCallback) : base()
    {
        _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
        _createCallback = createCallback;
        InitializeComponent();
        AttachNavigation(PageHeader, PageFooter);
        InitPage();
    }

    /// <summary>
    /// Constructor for editing. The view model is built from the existing event and edit type
    /// before InitializeComponent, so InitPage switches on that type. No create callback is stored
    /// on this path.
    /// </summary>
    public CreateOrEditEventPage(CalendarEventViewModel calendarEvent, CreateOrEditEventType createOrEditEventType) : base()
    {
        _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
        ViewModel = new CreateOrEditEventPageViewModel(calendarEvent, createOrEditEventType);
        InitializeComponent();
        AttachNavigation(PageHeader, PageFooter);
        InitPage();
    }

    /// <summary>
    /// Invoked only from HandleCreateEventResults on success; the null-conditional call there
    /// covers the edit constructor, which never assigns it.
    /// </summary>
    event Action _createCallback;

    /// <summary>
    /// Creates a view model with no arguments; its mode is whatever that view model's constructor
    /// sets.
    /// </summary>
    protected override void InitViewModel()
    {
        ViewModel = new CreateOrEditEventPageViewModel();
    }

    // Entry call to initialize the event form to its correct state.
    protected override void InitPage()
    {
        // Forms for each page type need to be initialized on main thread.
        switch (ViewModel.CreateOrEditEventType)
        {
            // Only creation seeds the time pickers from the clock; the three edit modes restore
            // the event's stored times instead.
            case CreateOrEditEventType.CreateEvent:
                InitCreateEventForm();
                break;
            case CreateOrEditEventType.EditEvent:
                InitEditEventForm();
                break;
            case CreateOrEditEventType.EditSeries:
                InitEditSeriesForm();
                break;
            case CreateOrEditEventType.EditOccurence:
                InitEditOccurenceForm();
                break;
        }
    }

    private void InitCreateEventForm()
    {
        // The body is queued to the UI thread, so InitPage and the constructor return before the
        // pickers are bound.
        Device.BeginInvokeOnMainThread(() =>
        {
            // The binding context is set first so that the relative paths in the SetBinding calls
            // below resolve against the form event.
            EventForm.BindingContext = ViewModel.FormEvent;

            // Remove event handlers that could trigger off the setting of the time or date.
            StartDatePicker.OnDateSelected -= StartDatePicker_OnDateSelected;
            EndDatePicker.OnDateSelected -= EndDatePicker_OnDateSelected;
            StartTimePicker.OnTimeSelected -= StartTimePicker_OnTimeSelected;
            EndTimePicker.OnTimeSelected -= EndTimePicker_OnTimeSelected;

            // Add the DateTime bindings.
            StartDatePicker.SetBinding(FormDatePicker.DateProperty, "DisplayStartDateTime", BindingMode.TwoWay);
            EndDatePicker.SetBinding(FormDatePicker.DateProperty, "DisplayEndDateTime", BindingMode.TwoWay);
            // The time pickers bind to the TimeOfDay path, but the picker handlers read the
            // controls directly through GetStartDateTime and GetEndDateTime rather than the bound
            // property.
            StartTimePicker.SetBinding(FormTimePicker.TimeProperty, "DisplayStartDateTime.TimeOfDay", BindingMode.TwoWay);
            EndTimePicker.SetBinding(FormTimePicker.TimeProperty, "DisplayEndDateTime.TimeOfDay", BindingMode.TwoWay);

            // Create in the future and past limits.
            StartDatePicker.MaxDate = DateTime.Now.AddYears(10);
            // Each picker accepts dates from ten years before to ten years after the moment the
            // form opened; the start handlers later raise the end picker's minimum to the chosen
            // start date.
            StartDatePicker.MinDate = DateTime.Now.AddYears(-10);
            EndDatePicker.MaxDate = DateTime.Now.AddYears(10);
            EndDatePicker.MinDate = DateTime.Now.AddYears(-10);

            // Start defaults to the current time of day and end to thirty minutes later, so
            // opening at 09:10 gives 09:10 to 09:40. Handlers are detached at this point, so the
            // start and end checks do not fire.
            StartTimePicker.Time = DateTime.Now.TimeOfDay;
            EndTimePicker.Time = DateTime.Now.TimeOfDay.Add(TimeSpan.FromMinutes(30.0));

            // Setup the repeat settings and update all display groups.
            RRuleBuilder.UpdateBuilderViewModel(ViewModel.FormEvent);

            // Re-add event handlers which we removed.
            StartDatePicker.OnDateSelected += StartDatePicker_OnDateSelected;
            // Handlers return only after every initial value is in place, so later changes are
            // treated as user edits.
            EndDatePicker.OnDateSelected += EndDatePicker_OnDateSelected;
            StartTimePicker.OnTimeSelected += StartTimePicker_OnTimeSelected;
            EndTimePicker.OnTimeSelected += EndTimePicker_OnTimeSelected;
        });
    }

    /// <summary>
    /// Single-event edit locks the all-day and repeat switches; EditEventRequestFromForm sends
    /// neither value, so changes there would not reach the server.
    /// </summary>
    private void InitEditEventForm()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            AllDaySwitch.IsEnabled = false;
            IsRepeatingSwitch.IsEnabled = false;

            // Update header and form buttons.
            PageHeader.Title = "Edit event";
            CreateEventButton.Text = "Save";

            // Remove event handlers that could trigger off the setting of the time or date.
            StartDatePicker.OnDateSelected -= StartDatePicker_OnDateSelected;
            EndDatePicker.OnDateSelected -= EndDatePicker_OnDateSelected;
            StartTimePicker.OnTimeSelected -= StartTimePicker_OnTimeSelected;
            EndTimePicker.OnTimeSelected -= EndTimePicker_OnTimeSelected;

            // The stored times are captured before the bindings are applied, then written back to
            // the time pickers once the bindings exist.
            var startTime = ViewModel.FormEvent.DisplayStartDateTime.TimeOfDay;
            var endTime = ViewModel.FormEvent.DisplayEndDateTime.TimeOfDay;

            // Set view model DateTime bindings.
            EventForm.BindingContext = ViewModel.FormEvent;
            StartDatePicker.SetBinding(FormDatePicker.DateProperty, "DisplayStartDateTime", BindingMode.TwoWay);
            EndDatePicker.SetBinding(FormDatePicker.DateProperty, "DisplayEndDateTime", BindingMode.TwoWay);

            // Setup the 'Time' bindings on the 'Time' setters for the time pickers.
            StartTimePicker.SetBinding(FormTimePicker.TimeProperty, "DisplayStartDateTime.TimeOfDay", BindingMode.TwoWay);
            EndTimePicker.SetBinding(FormTimePicker.TimeProperty, "DisplayEndDateTime.TimeOfDay", BindingMode.TwoWay);

            // Set the time for the time pickers.
            StartTimePicker.Time = startTime;
            EndTimePicker.Time = endTime;

            // Re-add event handlers which we removed.
            StartDatePicker.OnDateSelected += StartDatePicker_OnDateSelected;
            EndDatePicker.OnDateSelected += EndDatePicker_OnDateSelected;
            StartTimePicker.OnTimeSelected += StartTimePicker_OnTimeSelected;
            EndTimePicker.OnTimeSelected += EndTimePicker_OnTimeSelected;

            // Fills the summary label from the restored pickers; the create form does not call
            // this during init.
            UpdateScheduledString();
        });
    }

    /// <summary>
    /// Series edit differs from single-event edit in two ways: it loads the stored repeat settings
    /// into the builder first, and it shows the series warning.
    /// </summary>
    private void InitEditSeriesForm()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            // Runs before any picker change so the builder starts from the stored rule; the
            // builder's RRule is what EditSeriesRequestFromForm later sends.
            RRuleBuilder.UpdateBuilderViewModel(ViewModel.FormEvent);

            AllDaySwitch.IsEnabled = false;
            IsRepeatingSwitch.IsEnabled = false;

            // Update header and form buttons.
            PageHeader.Title = "Edit series";
            CreateEventButton.Text = "Save";
            SeriesWarning.IsVisible = true;

            // Remove event handlers that could trigger off the setting of the time or date.
            StartDatePicker.OnDateSelected -= StartDatePicker_OnDateSelected;
            EndDatePicker.OnDateSelected -= EndDatePicker_OnDateSelected;
            StartTimePicker.OnTimeSelected -= StartTimePicker_OnTimeSelected;
            EndTimePicker.OnTimeSelected -= EndTimePicker_OnTimeSelected;

            var startTime = ViewModel.FormEvent.DisplayStartDateTime.TimeOfDay;
            var endTime = ViewModel.FormEvent.DisplayEndDateTime.TimeOfDay;

            // Set view model DateTime bindings.
            EventForm.BindingContext = ViewModel.FormEvent;
            StartDatePicker.SetBinding(FormDatePicker.DateProperty, "DisplayStartDateTime", BindingMode.TwoWay);
            EndDatePicker.SetBinding(FormDatePicker.DateProperty, "DisplayEndDateTime", BindingMode.TwoWay);

            // Setup the 'Time' bindings on the 'Time' setters for the time pickers.
            StartTimePicker.SetBinding(FormTimePicker.TimeProperty, "DisplayStartDateTime.TimeOfDay", BindingMode.TwoWay);
            EndTimePicker.SetBinding(FormTimePicker.TimeProperty, "DisplayEndDateTime.TimeOfDay", BindingMode.TwoWay);

            // Set the time for the time pickers.
            StartTimePicker.Time = startTime;
            EndTimePicker.Time = endTime;

            // Re-add event handlers which we removed.
            StartDatePicker.OnDateSelected += StartDatePicker_OnDateSelected;
            EndDatePicker.OnDateSelected += EndDatePicker_OnDateSelected;
            StartTimePicker.OnTimeSelected += StartTimePicker_OnTimeSelected;
            EndTimePicker.OnTimeSelected += EndTimePicker_OnTimeSelected;

            UpdateScheduledString();
        });
    }

    /// <summary>
    /// Occurrence edit also locks the name entry; EditOccurrenceRequestFromForm carries no subject,
    /// so a new name would not be sent.
    /// </summary>
    private void InitEditOccurenceForm()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            EventNameEntry.IsEnabled = false;
            AllDaySwitch.IsEnabled = false;
            IsRepeatingSwitch.IsEnabled = false;

            // Update header and form buttons.
            PageHeader.Title = "Edit event in series";
            CreateEventButton.Text = "Save";

            // Remove event handlers that could trigger off the setting of the time or date.
            StartDatePicker.OnDateSelected -= StartDatePicker_OnDateSelected;
            EndDatePicker.OnDateSelected -= EndDatePicker_OnDateSelected;
            StartTimePicker.OnTimeSelected -= StartTimePicker_OnTimeSelected;
            EndTimePicker.OnTimeSelected -= EndTimePicker_OnTimeSelected;

            var startTime = ViewModel.FormEvent.DisplayStartDateTime.TimeOfDay;
            var endTime = ViewModel.FormEvent.DisplayEndDateTime.TimeOfDay;

            // Set view model DateTime bindings.
            EventForm.BindingContext = ViewModel.FormEvent;
            StartDatePicker.SetBinding(FormDatePicker.DateProperty, "DisplayStartDateTime", BindingMode.TwoWay);
            EndDatePicker.SetBinding(FormDatePicker.DateProperty, "DisplayEndDateTime", BindingMode.TwoWay);

            // Setup the 'Time' bindings on the 'Time' setters for the time pickers.
            StartTimePicker.SetBinding(FormTimePicker.TimeProperty, "DisplayStartDateTime.TimeOfDay", BindingMode.TwoWay);
            EndTimePicker.SetBinding(FormTimePicker.TimeProperty, "DisplayEndDateTime.TimeOfDay", BindingMode.TwoWay);

            // Set the time for the time pickers.
            StartTimePicker.Time = startTime;
            EndTimePicker.Time = endTime;

            // Re-add event handlers which we removed.
            StartDatePicker.OnDateSelected += StartDatePicker_OnDateSelected;
            EndDatePicker.OnDateSelected += EndDatePicker_OnDateSelected;
            StartTimePicker.OnTimeSelected += StartTimePicker_OnTimeSelected;
            EndTimePicker.OnTimeSelected += EndTimePicker_OnTimeSelected;

            UpdateScheduledString();
        });
    }

    /// <summary>
    /// Reads the form event after UpdateViewModelDateTimes has filled StartTime, EndTime, DTStart
    /// and Until. Times are sent as tick counts written as decimal strings, where one second is
    /// 10000000 ticks, together with the local time zone ID.
    /// </summary>
    private CreateEventRequest CreateEventRequestFromForm()
    {
        var request = new CreateEventRequest()
        {
            CreatedInTimeZone = TimeZoneInfo.Local.Id,
            Subject = ViewModel.FormEvent.Subject,
            Notes = ViewModel.FormEvent.Notes,
            Color = ViewModel.FormEvent.Color,
            IsAllDay = ViewModel.FormEvent.IsAllDay,
            StartTimeTicks = ViewModel.FormEvent.StartTime.Ticks.ToString(),
            EndTimeTicks = ViewModel.FormEvent.EndTime.Ticks.ToString()
        };

        // Repeat fields are sent only for recurring events. The explicit casts require DTStart and
        // Until to hold values; a null would throw InvalidOperationException, which the click
        // handler catches and reports.
        if (ViewModel.FormEvent.IsRecurring)
        {
            // The rule string comes from the repeat builder control, not from the form event.
            request.RRule = RRuleBuilder.RRule;
            request.DTStartTicks = ((DateTime)ViewModel.FormEvent.DTStart).Ticks.ToString();
            request.UntilTicks = ((DateTime)ViewModel.FormEvent.Until).Ticks.ToString();
        }

        return request;
    }

    /// <summary>
    /// Any exception from the service is reported in the background and becomes a null result. When
    /// HandleCreateEventResults reads Success on that null, the exception is caught there, so the
    /// spinner is cleared and no alert is shown.
    /// </summary>
    private async Task<ApiRequestResult<CreateEventResult, CreateEventError>> CreateEventAsync(CreateEventRequest request)
    {
        try
        {
            return await _calendarApiService.CreateEventAsync(request);
        }
        catch (Exception ex)
        {
            ex.SendInBackground();
            return null;
        }
    }

    /// <summary>
    /// Success runs in this order: track, clear the spinner, store the new ID, invoke the create
    /// callback, show a three-second toast, then pop. A failed result clears the spinner and shows
    /// a connectivity alert, and the page stays open.
    /// </summary>
    private async Task HandleCreateEventResults(ApiRequestResult<CreateEventResult, CreateEventError> result)
    {
        try
        {
            if (result.Success)
            {
                _eventTrackingService.TrackCreatedCalendarEntry();

                // Clear loading spinner.
                ClearPopupLoadingSpinner();

                // Set the event item ID for notification re-use.
                ViewModel.FormEvent.ItemID = result.Value.EventID;

                _createCallback?.Invoke();
                await ToastBar.ShowAsync("Event created!", 3000);
                await PopPageAsync();
            }
            else
            {
                ClearPopupLoadingSpinner();
                ShowErrorAlert("Error Creating Event", "Please make sure you are connected to the internet and try again.");
            }
        }
        catch (Exception ex)
        {
            ClearPopupLoadingSpinner();
            ex.SendInBackground();
        }
    }

    /// <summary>
    /// Sends only the ID, subject, notes, times and color; all-day and repeat settings are not part
    /// of a single-event edit.
    /// </summary>
    private EditEventRequest EditEventRequestFromForm()
    {
        return new EditEventRequest()
        {
            // The following are fields used in the request.
            ItemID = ViewModel.FormEvent.ItemID,
            Subject = ViewModel.FormEvent.Subject,
            Notes = ViewModel.FormEvent.Notes,
            StartTimeTicks = ViewModel.FormEvent.StartTime.Ticks.ToString(),
            EndTimeTicks = ViewModel.FormEvent.EndTime.Ticks.ToString(),
            Color = ViewModel.FormEvent.Color
        };
    }

    /// <summary>
    /// Wraps the service call the same way CreateEventAsync does: exceptions are reported and
    /// become a null result.
    /// </summary>
    private async Task<ApiRequestResult<EditEventResult, EditEventError>> EditEventAsync(EditEventRequest request)
    {
        try
        {
            return await _calendarApiService.EditEventAsync(request);
        }
        catch (Exception ex)
        {
            ex.SendInBackground();
            return null;
        }
    }

    /// <summary>
    /// Matches the create request plus the item ID. For recurring events it also writes the
    /// builder's rule back into the form event, so UpdateEditViewModel copies the new rule to the
    /// edited event after success.
    /// </summary>
    private EditSeriesRequest EditSeriesRequestFromForm()
    {
        var request = new EditSeriesRequest
        {
            ItemID = ViewModel.FormEvent.ItemID,
            CreatedInTimeZone = TimeZoneInfo.Local.Id,
            Subject = ViewModel.FormEvent.Subject,
            Notes = ViewModel.FormEvent.Notes,
            Color = ViewModel.FormEvent.Color,
            StartTimeTicks = ViewModel.FormEvent.StartTime.Ticks.ToString(),
            EndTimeTicks = ViewModel.FormEvent.EndTime.Ticks.ToString()
        };

        if (ViewModel.FormEvent.IsRecurring)
        {
            request.RRule = RRuleBuilder.RRule;
            ViewModel.FormEvent.RRule = RRuleBuilder.RRule;

            request.DTStartTicks = ((DateTime)ViewModel.FormEvent.DTStart).Ticks.ToString();
            ViewModel.FormEvent.DTStart = ViewModel.FormEvent.DTStart;

            request.UntilTicks = ((DateTime)ViewModel.FormEvent.Until).Ticks.ToString();
            ViewModel.FormEvent.Until = ViewModel.FormEvent.Until;
        }

        return request;
    }

    private async Task<ApiRequestResult<EditSeriesResult, EditSeriesError>> EditSeriesAsync(EditSeriesRequest request)
    {
        try
        {
            return await _calendarApiService.EditSeriesAsync(request);
        }
        catch (Exception ex)
        {
            ex.SendInBackground();
            return null;
        }
    }

    /// <summary>
    /// Identifies the occurrence by the edited event's current start time, read from
    /// EditingEventViewModel before UpdateEditViewModel overwrites it on success; the new times
    /// come from the form event.
    /// </summary>
    private EditOccurenceRequest EditOccurrenceRequestFromForm()
    {
        try
        {
            return new EditOccurenceRequest
            {
                // The following fields are used in the request.
                ItemId = ViewModel.FormEvent.ItemID,
                Notes = ViewModel.FormEvent.Notes,
                OccurenceDateTimeTicks = ViewModel.EditingEventViewModel.StartTime.Ticks.ToString(),
                StartTimeTicks = ViewModel.FormEvent.StartTime.Ticks.ToString(),
                EndTimeTicks = ViewModel.FormEvent.EndTime.Ticks.ToString(),
                Color = ViewModel.FormEvent.Color,
            };
        }
        catch (Exception ex)
        {
            // An exception while reading the values is reported and yields a null request.
            ex.SendInBackground();
            return null;
        }
    }

    /// <summary>
    /// After a successful occurrence edit, a second call sets the color on the item ID returned by
    /// the server. That call's result is not checked, and the first result is returned either way.
    /// </summary>
    private async Task<ApiRequestResult<EditOccurenceResult, EditOccurenceError>> EditOccurenceAsync(EditOccurenceRequest request)
    {
        try
        {
            var result = await _calendarApiService.EditOccurenceAsync(request);
            if(result.Success)
            {
                var setColorRequest = new SetEventColorRequest
                {
                    Color = request.Color,
                    ItemId = result.Value.EventID
                };

                await _calendarApiService.SetEventColorAsync(setColorRequest);
            }
            return result;
        }
        catch (Exception ex)
        {
            ex.SendInBackground();
            return null;
        }
    }

    /// <summary>
    /// Only success acts here: it copies the form into the edited event and pops the page. A failed
    /// result only clears the spinner and leaves the page open without an alert, unlike the create
    /// path.
    /// </summary>
    private async Task HandleEditEvent(ApiRequestResult<EditEventResult, EditEventError> result)
    {
        try
        {
            ClearPopupLoadingSpinner();

            if (result.Success)
            {
                ClearPopupLoadingSpinner();
                UpdateEditViewModel();
                await PopPageAsync();
            }
        }
        catch (Exception ex)
        {
            ClearPopupLoadingSpinner();
            ex.SendInBackground();
        }
    }

    /// <summary>
    /// Besides updating the edited event, a series save sends NewCalendarEntryEdit with
    /// Application.Current as sender before popping, so message subscribers can react.
    /// </summary>
    private async Task HandleEditSeries(ApiRequestResult<EditSeriesResult, EditSeriesError> result)
    {
        try
        {
            ClearPopupLoadingSpinner();

            if (result.Success)
            {
                ClearPopupLoadingSpinner();
                UpdateEditViewModel();

                MessagingCenter.Send(Application.Current, "NewCalendarEntryEdit", new NewCalendarNotificationParam());

                await PopPageAsync();
            }
        }
        catch (Exception ex)
        {
            ClearPopupLoadingSpinner();
            ex.SendInBackground();
        }
    }

    /// <summary>
    /// Same flow as the single-event edit handler: the spinner is cleared first, and only success
    /// updates the edited event and pops.
    /// </summary>
    private async Task HandleEditOccurrence(ApiRequestResult<EditOccurenceResult, EditOccurenceError> result)
    {
        try
        {
            ClearPopupLoadingSpinner();

            if (result.Success)
            {
                UpdateEditViewModel();
                await PopPageAsync();
            }
        }
        catch (Exception ex)
        {
            ClearPopupLoadingSpinner();
            ex.SendInBackground();
        }
    }

    #region Event Overrides

    /// <summary>
    /// Pops without saving and without calling UpdateEditViewModel.
    /// </summary>
    private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
    {
        await PopPageAsync();
    }

    /// <summary>
    /// Keeps end at or after start when the start date changes. Example: start moves to the 12th at
    /// 10:00 while end is the 11th at 11:00; end then becomes the 12th at 10:01.
    /// </summary>
    private void StartDatePicker_OnDateSelected(DateChangedEventArgs e)
    {
        try
        {
            // ALL DAY CALCULATIONS

            //If Start or End date is changed while All Day is toggled - update the other one
            if (AllDaySwitch.IsToggled)
            {
                // With all day on, both pickers take the same date, and the time check, end
                // minimum, repeat refresh and summary update below are skipped.
                EndDatePicker.Date = e.NewDate;
                return; // This is the max we need to react prior to for all day, because all days are only date selectors
            }

            if (GetEndDateTime() < GetStartDateTime())
            {
                EndDatePicker.Date = e.NewDate;
                // End is placed on the new start date, one minute after the start time.
                EndTimePicker.Time = StartTimePicker.Time.Add(TimeSpan.FromMinutes(1));
            }

            // Stops the end picker from offering dates before the new start date.
            EndDatePicker.MinDate = e.NewDate;
            ResetRepeatToggleState();
            UpdateScheduledString();
        }
        catch(Exception ex)
        {
            ex.SendInBackground();
        }
    }

    

    /// <summary>
    /// Pulls start back rather than pushing end forward. If end now falls before start, start takes
    /// the new end date and the end time, which leaves a zero-length span. Example: start on the
    /// 12th at 10:00 and end moved to the 11th at 11:00 gives a start of the 11th at 11:00.
    /// </summary>
    private void EndDatePicker_OnDateSelected(DateChangedEventArgs e)
    {
        try
        {
            if(GetEndDateTime() < GetStartDateTime())
            {
                StartDatePicker.Date = e.NewDate;
                StartTimePicker.Time = EndTimePicker.Time;
            }

            ResetRepeatToggleState();
            UpdateScheduledString();
        }
        catch(Exception ex)
        {
            ex.SendInBackground();
        }
    }

    /// <summary>
    /// Uses less-or-equal, so an equal start and end are also pushed apart: start and end both at
    /// 10:00 on one day gives an end of 10:01 that day.
    /// </summary>
    private void StartTimePicker_OnTimeSelected()
    {
        if (GetEndDateTime() <= GetStartDateTime())
        {
            EndDatePicker.Date = GetStartDateTime().Date;
            EndTimePicker.Time = StartTimePicker.Time.Add(TimeSpan.FromMinutes(1));
        }

        // Raises the end picker minimum to the start date after every start time change.
        EndDatePicker.MinDate = GetStartDateTime().Date;
        ResetRepeatToggleState();
        UpdateScheduledString();
    }

    /// <summary>
    /// Accepts an end equal to start, unlike the start time handler. If end is before start, start
    /// moves to end's date and time.
    /// </summary>
    private void EndTimePicker_OnTimeSelected()
    {
        if(GetEndDateTime() >= GetStartDateTime())
        {
            // Fall through - durations are allowed
            ResetRepeatToggleState();
        }
        else
        {
            StartDatePicker.Date = GetEndDateTime().Date;
            StartTimePicker.Time = EndTimePicker.Time;
            ResetRepeatToggleState();
        }

        UpdateScheduledString();
    }

    /// <summary>
    /// Builds the text from the picker controls, the view model's time zone name and the all-day
    /// switch, so the label shows unsaved values.
    /// </summary>
    private void UpdateScheduledString()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            ScheduledTextLabel.Text = CalendarHelper.EnglishDescriptionFormat(GetStartDateTime(), GetEndDateTime(), ViewModel.TimeZoneEnglish, AllDaySwitch.IsToggled);
        });
    }

    /// <summary>
    /// Queued to the main thread; turning all day off leaves the end date as it was.
    /// </summary>
    private void AllDaySwitch_Toggled(ToggledEventArgs e)
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            // When the user toggles the All Day switch to on, update the end date picker date to match the starting date picker date.
            // No logic required for the toggle being off.
            if (e.Value)
            {
                EndDatePicker.Date = StartDatePicker.Date;
            }

            UpdateScheduledString();
        });
    }

    #endregion

    #region Control Events

    /// <summary>
    /// The popup receives the current color name and the same handler that the SetColorCategory
    /// message uses.
    /// </summary>
    private async void ColorCategory_Tapped(object sender, EventArgs e)
    {
        // Creates a new popup and passes a callback to recieve the category color view
        await ShowPopupPageAsync(
            new ColorCategoryPopup(
                ViewModel.FormEvent.Color, 
                OnColorCategorySelected_Async));
    }

    /// <summary>
    /// One save flow serves all four modes: validate, copy picker values into the form event's
    /// times, then build, send and handle the request for the mode. UpdateViewModelDateTimes must
    /// run first, because every request builder reads the times it sets.
    /// </summary>
    private async void CreateEventButton_Clicked(object sender, EventArgs e)
    {
        try
        {
            // An empty name disables the button and stops the save on this click.
            if (!PerformValidation())
            {
                return;
            }
            UpdateViewModelDateTimes();

            switch (ViewModel.CreateOrEditEventType)
            {
                case CreateOrEditEventType.CreateEvent:
                    ShowPopupLoadingSpinner("Creating event..");
                    var request = CreateEventRequestFromForm();

                    // The spinner shown above is cleared by the result handler, not in this
                    // method.
                    var createResult = await CreateEventAsync(request);
                    await HandleCreateEventResults(createResult);
                    break;
                case CreateOrEditEventType.EditEvent:
                    ShowPopupLoadingSpinner("Saving changes..");
                    var editEventRequest = EditEventRequestFromForm();

                    var editEventResult = await EditEventAsync(editEventRequest);
                    await HandleEditEvent(editEventResult);
                    break;
                case CreateOrEditEventType.EditSeries:
                    ShowPopupLoadingSpinner("Saving changes..");
                    var editSeriesRequest = EditSeriesRequestFromForm();

                    var editSeriesResult = await EditSeriesAsync(editSeriesRequest);
                    await HandleEditSeries(editSeriesResult);
                    break;
                case CreateOrEditEventType.EditOccurence:
                    ShowPopupLoadingSpinner("Saving changes..");
                    var editOccurenceRequest = EditOccurrenceRequestFromForm();

                    var editOccurenceResult = await EditOccurenceAsync(editOccurenceRequest);
                    await HandleEditOccurrence(editOccurenceResult);
                    break;
            }
        }
        catch(Exception ex)
        {
            ex.SendInBackground();
        }
    }

    private void RRuleBuilder_OnUntilDateSelected(DateChangedEventArgs e)
    {
    }

    #endregion

    // Validation in case a calendar entry is missing vital information.
    private void ValidateForm()
    {
        // Runs on each text change and treats a whitespace-only name as empty. Unlike
        // PerformValidation, it sets the button state directly on the calling thread.
        try
        {
            if(!string.IsNullOrWhiteSpace(EventNameEntry.Text))
            {
                CreateEventButton.IsEnabled = true;
            }
            else
            {
                CreateEventButton.IsEnabled = false;
            }
        }
        catch(Exception ex)
        {
            ex.SendInBackground();
        }
    }

    #region Lifecycle events

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    /// <summary>
    /// Subscribes under Application.Current with the SetColorCategory key; UnsubscribeFromEvents
    /// has to use the same sender type, argument type and key to remove it.
    /// </summary>
    public override void SubscribeToEvents()
    {
        // Setup messaging center for color selection.
        MessagingCenter.Subscribe<Application, ColorCategory>(Application.Current, "SetColorCategory", async (sender, color) =>
        {
            await OnColorCategorySelected_Async(color); // Had to wrap with async due to only accepting Task
        });
    }

    public override void UnsubscribeFromEvents()
    {
        // Remove messaging center color subscriber.
        MessagingCenter.Unsubscribe<Application, ColorCategory>(Application.Current, "SetColorCategory");
    }
    #endregion

    /// <summary>
    /// The name has to pass AppCommonHelper.ValidateString with 1 as its second argument; the
    /// result also sets the button state on the main thread.
    /// </summary>
    private bool PerformValidation()
    {
        // Validate the event name.
        bool isValid = AppCommonHelper.ValidateString(EventNameEntry.Text, 1);

        SetCreateEventButtonEnabled(isValid);

        return isValid;
    }

    /// <summary>
    /// Color category selected from color category picker view
    /// </summary>
    /// <param name="selectedColor"></param>
    private async Task OnColorCategorySelected_Async(ColorCategory selectedColor)
    {
        try
        {
            // The color name is what the requests send; the hex value only drives the display and
            // is set on the main thread.
            ViewModel.FormEvent.Color = selectedColor.Name;

            // Update calendar display properties in the MAIN THREAD
            Device.BeginInvokeOnMainThread(() =>
            {
                ViewModel.FormEvent.DisplayColor = selectedColor.HexColor;
            });
        }
        catch (Exception ex)
        {
            ex.SendInBackground();
        }
    }

    /// <summary>
    /// Combines the date picker's date with the time picker's time, so the 12th plus 14:30 gives
    /// the 12th at 14:30. It reads the controls, not the view model, so the handlers see values
    /// before they are saved.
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
    /// This is needed otherwise the repeat builder won't update the view model dates to match the current dates.
    /// This should only be run for the creation of an event.
    /// </summary>
    private void ResetRepeatToggleState()
    {
        // Edit modes never refresh the builder from picker changes.
        if(ViewModel.CreateOrEditEventType == CreateOrEditEventType.CreateEvent)
        {
            RRuleBuilder.UpdateBuilderViewModel(ViewModel.FormEvent);
        }
    }

    private void SetCreateEventButtonEnabled(bool fieldsPassValidation)
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            CreateEventButton.IsEnabled = fieldsPassValidation;
        });
    }

    /// <summary>
    /// After a successful save, copies the form values into the event being edited, stamps
    /// LastEdited in UTC and DisplayLastEdited in local time, then rebuilds that event's display
    /// strings. ItemID and IsAllDay are not copied.
    /// </summary>
    private void UpdateEditViewModel()
    {
        // Only update properties necessary for an Edit.
        ViewModel.EditingEventViewModel.Notes = ViewModel.FormEvent.Notes;
        ViewModel.EditingEventViewModel.Subject = ViewModel.FormEvent.Subject;
        ViewModel.EditingEventViewModel.Color = ViewModel.FormEvent.Color;
        ViewModel.EditingEventViewModel.DisplayColor = ViewModel.FormEvent.DisplayColor;
        ViewModel.EditingEventViewModel.StartTime = ViewModel.FormEvent.StartTime;
        ViewModel.EditingEventViewModel.EndTime = ViewModel.FormEvent.EndTime;
        ViewModel.EditingEventViewModel.DisplayStartDateTime = ViewModel.FormEvent.DisplayStartDateTime;
        ViewModel.EditingEventViewModel.DisplayEndDateTime = ViewModel.FormEvent.DisplayEndDateTime;
        ViewModel.EditingEventViewModel.IsRecurring = ViewModel.FormEvent.IsRecurring;
        ViewModel.EditingEventViewModel.RRule = ViewModel.FormEvent.RRule;
        ViewModel.EditingEventViewModel.DTStart = ViewModel.FormEvent.DTStart;
        ViewModel.EditingEventViewModel.Until = ViewModel.FormEvent.Until;
        ViewModel.EditingEventViewModel.LastEdited = DateTime.UtcNow;

        ViewModel.EditingEventViewModel.DisplayLastEdited = DateTime.Now;
        ViewModel.EditingEventViewModel.BuildDisplayStrings();
    }

    /// <summary>
    /// Update the display and utc datetime value for the viewmodel.
    /// </summary>
    private void UpdateViewModelDateTimes()
    {
        try
        {
            // Display values are the local picker times. DTStart is the start date at midnight,
            // and Until comes from the repeat builder. For all-day events the stored values equal
            // the display values; otherwise each is converted from local time to UTC.
            if(ViewModel != null)
            {
                ViewModel.FormEvent.DisplayStartDateTime = GetStartDateTime();
                ViewModel.FormEvent.DisplayEndDateTime = GetEndDateTime();
                ViewModel.FormEvent.DisplayDTStart = ViewModel.FormEvent.DisplayStartDateTime.Date;
                ViewModel.FormEvent.DisplayUntilDateTime = RRuleBuilder.GetProcessedUntilDateTime();

                if (ViewModel.FormEvent.IsAllDay)
                {
                    ViewModel.FormEvent.StartTime = ViewModel.FormEvent.DisplayStartDateTime;
                    ViewModel.FormEvent.EndTime = ViewModel.FormEvent.DisplayEndDateTime;
                    ViewModel.FormEvent.DTStart = ViewModel.FormEvent.DisplayDTStart;
                    ViewModel.FormEvent.Until = ViewModel.FormEvent.DisplayUntilDateTime;
                }
                else
                {
                    // Example: 09:00 local in a zone at UTC+2 is stored as 07:00 UTC.
                    ViewModel.FormEvent.StartTime = TimeZoneInfo.ConvertTimeToUtc(ViewModel.FormEvent.DisplayStartDateTime, TimeZoneInfo.Local);
                    ViewModel.FormEvent.EndTime = TimeZoneInfo.ConvertTimeToUtc(ViewModel.FormEvent.DisplayEndDateTime, TimeZoneInfo.Local);
                    ViewModel.FormEvent.DTStart = TimeZoneInfo.ConvertTimeToUtc(ViewModel.FormEvent.DisplayDTStart, TimeZoneInfo.Local);
                    ViewModel.FormEvent.Until = TimeZoneInfo.ConvertTimeToUtc(ViewModel.FormEvent.DisplayUntilDateTime, TimeZoneInfo.Local);
                }
            }
        }
        catch (Exception ex)
        {
            ex.SendInBackground();
        }
    }

    private void EventNameEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        ValidateForm();
    }

    /// <summary>
    /// The footer is hidden while either text field has focus and shown again when focus leaves.
    /// </summary>
    private void EventNameEntry_OnFocused()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            PageFooter.IsVisible = false;
        });
    }

    private void EventNameEntry_OnUnfocused()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            PageFooter.IsVisible = true;
        });
    }

    /// <summary>
    /// Pressing return in the name entry moves focus to the details editor.
    /// </summary>
    private void EventNameEntry_OnCompleted()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            EventDetailsEditor.Focus();
        });
    }

    private void EventDetailsEditor_OnFocused()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            PageFooter.IsVisible = false;
        });
    }

    private void EventDetailsEditor_OnUnfocused()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            PageFooter.IsVisible = true;
        });
    }
}
