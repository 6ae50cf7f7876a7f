/*
 * Shows the details of one calendar event and routes the edit, delete, cancel and color actions
 * for it. The appointment constructor renders at once; the two item-ID constructors leave
 * Appointment empty, and OnAppearing fetches the event, converts its UTC times to local, builds an
 * AgendaAppointment and renders it through SetAgendaDetails. The graveyard constructor sets
 * deleted-event mode, which hides the action buttons and leaves ParentPage null. Popups choose
 * actions by sending MessagingCenter messages on Application.Current, which SubscribeToEvents
 * routes to private handlers that act on Appointment. Successful loads set
 * ParentPage.RefreshEvents so the agenda reloads.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Managers;
using JaltaRix.Models.Calendar;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Telerik.XamarinForms.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalendarEntryDTO = ALRITRA.Core.Models.Calendar.CalendarEntryDTO;
using CancelOccurenceResult = ALRITRA.Core.DTOs.Calendar.Results.CancelOccurenceResult;
using CancelOccurenceError = ALRITRA.Core.DTOs.Calendar.Results.CancelOccurenceError;
using GetEventResult = ALRITRA.Core.DTOs.Calendar.Results.GetEventResult;
using GetEventError = ALRITRA.Core.DTOs.Calendar.Results.GetEventError;
using DeleteEventResult = ALRITRA.Core.DTOs.Calendar.Results.DeleteEventResult;
using DeleteEventError = ALRITRA.Core.DTOs.Calendar.Results.DeleteEventError;
using SetEventColorResult = ALRITRA.Core.DTOs.Calendar.Results.SetEventColorResult;
using SetEventColorError = ALRITRA.Core.DTOs.Calendar.Results.SetEventColorError;
using CancelOccurenceRequest = ALRITRA.Core.DTOs.Calendar.Requests.CancelOccurenceRequest;
using GetEventRequest = ALRITRA.Core.DTOs.Calendar.Requests.GetEventRequest;
using DeleteEventRequest = ALRITRA.Core.DTOs.Calendar.Requests.DeleteEventRequest;
using SetEventColorRequest = ALRITRA.Core.DTOs.Calendar.Requests.SetEventColorRequest;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventPage : BaseContentPage
    {
        #region Private Properties

        private readonly CalendarApiService _calendarApiService;
        private readonly BadgeCountManager _badgeCountService;

        /// <summary>
        /// The event being shown, and the one every action handler reads. In the item-ID
        /// constructors it stays null until HandleGetEventResults builds it from the fetched event.
        /// </summary>
        private AgendaAppointment Appointment { get; set; }
        /// <summary>
        /// Set only by the item-ID constructors. While it has a value, OnAppearing fetches the
        /// event again each time the page appears, including on return from pages pushed from here.
        /// </summary>
        private int? FetchEventItemID { get; set; }
        /// <summary>
        /// Null when the page is opened from the graveyard. Each use of it is guarded by
        /// !ViewingDeletedEvent.
        /// </summary>
        private AgendaPage ParentPage { get; set; }
        /// <summary>
        /// True only for the graveyard constructor. It turns the page read-only: the button,
        /// category and edit handlers return early, and the last viewed and last edited lines are
        /// not shown.
        /// </summary>
        private bool ViewingDeletedEvent { get; set; }
        /// <summary>
        /// Makes sure the badge decrement in HandleGetEventResults happens at most once per page
        /// instance, even though OnAppearing can fetch many times.
        /// </summary>
        private bool ViewCounted { get; set; }

        #endregion

        #region Constructor
        public EventPage(AgendaPage parent, AgendaAppointment appointment) : base(true)
        {
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            _badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();

            InitializeComponent();

            // SetAgendaDetails runs before Appointment and ParentPage are assigned. This works
            // because, with updateAgendaView left false, it reads neither of them.
            SetLoadingState(false);
            SetAgendaDetails(appointment);

            Appointment = appointment;
            ParentPage = parent;
        }

        public EventPage(AgendaPage parent, int itemId) : base(true)
        {
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            _badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();

            InitializeComponent();

            // Content stays hidden until OnAppearing's fetch completes and HandleGetEventResults
            // clears the loading state.
            SetLoadingState(true);

            FetchEventItemID = itemId;
            ParentPage = parent;
        }

        //Deleted events
        public EventPage(GraveyardPage parent, int itemId) : base(true)
        {
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            _badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();

            InitializeComponent();

            ViewingDeletedEvent = true;

            // The arrow is hidden because Category_Tapped returns early in deleted-event mode, so
            // the picker cannot open.
            CategoryPickerArrow.IsVisible = false;

            SetLoadingState(true);

            FetchEventItemID = itemId;
        }

        #endregion

        #region Protected Methods

        protected override async void OnAppearing()
        {
            // On the first appearance of an item-ID page, Appointment is null and the indicator
            // shows. On later appearances the earlier content stays visible while the fetch
            // refreshes it.
            if (Appointment == null)
            {
                SetLoadingState(true);
            }

            if (FetchEventItemID.HasValue)
            {
                var request = new GetEventRequest
                {
                    ItemId = FetchEventItemID.Value
                };

                var result = await _calendarApiService.GetEventAsync(request);

                await HandleGetEventResults(result);
            }

            // base.OnAppearing runs only after the awaited fetch and its handling have finished.
            base.OnAppearing();
        }

        #endregion

        #region Public Methods

        public override void SubscribeToEvents()
        {
            // Every subscription is keyed on Application.Current, so any code that sends one of
            // these message names with Application.Current as the sender reaches this page. Each
            // name here must have a matching Unsubscribe below.
            MessagingCenter.Subscribe<Application, CalendarColor>(Application.Current, "SetCategory", (sender, color) => { ShowChosenColor(sender, color); });
            MessagingCenter.Subscribe<Application>(Application.Current, "EditEvent", sender => { EditEvent(); });
            MessagingCenter.Subscribe<Application>(Application.Current, "DeleteEvent", sender => { DeleteEvent(); });
            MessagingCenter.Subscribe<Application>(Application.Current, "EditOccurrence", sender => { EditOccurrence(); });
            MessagingCenter.Subscribe<Application>(Application.Current, "CancelOccurrence", sender => { CancelOccurrence(); });
            MessagingCenter.Subscribe<Application>(Application.Current, "EditSeries", sender => { EditSeries(); });
        }

        public override void UnsubscribeFromEvents()
        {
            MessagingCenter.Unsubscribe<Application, CalendarColor>(Application.Current, "SetCategory");
            MessagingCenter.Unsubscribe<Application>(Application.Current, "EditEvent");
            MessagingCenter.Unsubscribe<Application>(Application.Current, "DeleteEvent");
            MessagingCenter.Unsubscribe<Application>(Application.Current, "EditOccurrence");
            MessagingCenter.Unsubscribe<Application>(Application.Current, "CancelOccurrence");
            MessagingCenter.Unsubscribe<Application>(Application.Current, "EditSeries");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The update is queued on the main thread, so it is safe from async continuations, but it
        /// takes effect after the caller continues. The indicator is always shown in the opposite
        /// state to the header, body and actions.
        /// </summary>
        private void SetLoadingState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadingIndicator.IsVisible = value;

                AppointmentHeader.IsVisible = !value;
                AppointmentBody.IsVisible = !value;
                AppointmentActions.IsVisible = !value;
            });
        }

        /// <summary>
        /// The order matters. First an optional hand-off of a new appointment, then the time layout
        /// (all-day takes priority over multi-day), then the event kind (exception takes priority
        /// over repeating), then the buttons and the footer. With updateAgendaView true and a
        /// normal page, Appointment is replaced and the agenda is flagged to reload.
        /// </summary>
        public void SetAgendaDetails(AgendaAppointment loadAppointment, bool updateAgendaView = false)
        {
            if (updateAgendaView && !ViewingDeletedEvent)
            {
                Appointment = loadAppointment;

                ParentPage.RefreshEvents = true;
            }

            SetupInitialsCircle(loadAppointment);

            if (loadAppointment.IsAllDay)
            {
                SetupAllDayTimes();
            }
            else if (loadAppointment.IsMultiDay)
            {
                SetupMultidayTimes(loadAppointment);
            }
            else
            {
                SetupNormalEventTimes(loadAppointment);
            }

            if (ViewingDeletedEvent)
            {
                IsDeletedEventLabel.IsVisible = true;
            }

            //Exception on a repeating event
            if (loadAppointment.IsException)
            {
                SetupExceptionEvent(loadAppointment);
            }
            //Repeating event
            else if (loadAppointment.IsRepeating)
            {
                SetupRepeatingEvent(loadAppointment);
            }
            //Normal event
            else
            {
                SetupNormalEvent(loadAppointment);
            }

            if (loadAppointment.IsEditable)
            {
                SetupButtonActions(loadAppointment);

                // Own (editable) events show when they were last viewed, while the other parent's
                // events show when they were last edited. These early returns come last, so they
                // only skip the footer line.
                if (loadAppointment.LastViewed == null || ViewingDeletedEvent) return;

                // Both parts use the current culture's short patterns, so the label reads as "Last
                // viewed on", the short date, a comma and the short time.
                var lastViewedDate = loadAppointment.LastViewed.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                var lastViewedTime = loadAppointment.LastViewed.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

                LastViewedLayout.IsVisible = true;
                LastViewedLabel.Text = $"Last viewed on {lastViewedDate}, {lastViewedTime}";
            }
            else
            {
                if (loadAppointment.LastEdited == null || ViewingDeletedEvent) return;

                var lastEditDate = loadAppointment.LastEdited.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                var lastEditTime = loadAppointment.LastEdited.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

                LastEditedLayout.IsVisible = true;
                LastEditedLabel.Text = $"Last edited on {lastEditDate}, {lastEditTime}";
            }
        }

        /// <summary>
        /// Editable events are treated as the user's own and show UserData.Initials on a white
        /// circle with colored border and text. Other events show UserData.CoparentInitials in
        /// white on a filled circle.
        /// </summary>
        public void SetupInitialsCircle(AgendaAppointment loadAppointment)
        {
            EventInitialsLabel.Text = loadAppointment.IsEditable
                ? UserData.Initials
                : UserData.CoparentInitials;

            InitialsCircle.BackgroundColor = loadAppointment.IsEditable
                ? Color.White
                : Color.FromHex("#0a6968");

            InitialsCircle.BorderColor = loadAppointment.IsEditable
                ? Color.FromHex("#78939F")
                : Color.FromHex("#0a6968");

            EventInitialsLabel.TextColor = loadAppointment.IsEditable
                ? Color.FromHex("#78939F")
                : Color.White;
        }

        public void SetupDescription(string description)
        {
            // Null or empty shows the placeholder label instead of the scroll view. A description
            // that is only whitespace still counts as text and is shown.
            if (string.IsNullOrEmpty(description))
            {
                EventDetailsScrollView.IsVisible = false;
                NoDescriptionLabel.IsVisible = true;
            }
            else
            {
                EventDetailsScrollView.IsVisible = true;
                NoDescriptionLabel.IsVisible = false;
                EventDetailsLabel.Text = description;
            }
        }

        /// <summary>
        /// Each of the three time setups sets all three layouts, so exactly one of them is visible
        /// whichever one ran last.
        /// </summary>
        public void SetupNormalEventTimes(AgendaAppointment loadAppointment)
        {
            IsAllDayLabel.IsVisible = false;
            EventTimeLayout.IsVisible = true;

            EventStartTimeLabel.Text = loadAppointment.StartTime;
            EventEndTimeLabel.Text = loadAppointment.EndTime;

            MultidayEventTimeLayout.IsVisible = false;
        }

        public void SetupAllDayTimes()
        {
            IsAllDayLabel.IsVisible = true;
            EventTimeLayout.IsVisible = false;
            MultidayEventTimeLayout.IsVisible = false;
        }

        /// <summary>
        /// Uses the full EntryStartDateTime and EntryEndDateTime rather than the StartTime and
        /// EndTime strings, because a multi-day event needs the date on each end.
        /// </summary>
        public void SetupMultidayTimes(AgendaAppointment loadAppointment)
        {
            IsAllDayLabel.IsVisible = false;
            EventTimeLayout.IsVisible = false;
            MultidayEventTimeLayout.IsVisible = true;

            var startDate = loadAppointment.EntryStartDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            var startTime = loadAppointment.EntryStartDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

            var endDate = loadAppointment.EntryEndDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            var endTime = loadAppointment.EntryEndDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

            MultidayEventStartTimeLabel.Text = $"Starts on {startDate}, {startTime}";
            MultidayEventEndTimeLabel.Text = $"Ends on {endDate}, {endTime}";
        }

        public void SetupNormalEvent(AgendaAppointment loadAppointment)
        {
            // The custom format uses the current culture, giving the weekday name, the month name
            // and a two-digit day.
            EventDayTitleLabel.Text = loadAppointment.AptStartDateTime.ToString("dddd, MMMM dd");
            EventTitleLabel.Text = loadAppointment.Name;
            SetupDescription(loadAppointment.Description);
            EventColorBoxView.Color = loadAppointment.Color;
        }

        /// <summary>
        /// A canceled occurrence keeps its title with a "(Canceled)" prefix and hides the category
        /// picker. An occurrence that is not canceled shows the exception layout instead.
        /// </summary>
        public void SetupExceptionEvent(AgendaAppointment loadAppointment)
        {
            EventDayTitleLabel.Text = loadAppointment.AptStartDateTime.ToString("dddd, MMMM dd");

            if (!loadAppointment.IsCanceled)
            {
                EventTitleLabel.Text = loadAppointment.Name;
                ExceptionLayout.IsVisible = true;
            }
            else
            {
                EventTitleLabel.Text = $"(Canceled) {loadAppointment.Name}";
                CategoryPicker.IsVisible = false;
            }

            SetupDescription(loadAppointment.Description);
            EventColorBoxView.Color = loadAppointment.Color;
        }

        //Repeating event
        public void SetupRepeatingEvent(AgendaAppointment loadAppointment)
        {
            EventDayTitleLabel.Text = loadAppointment.AptStartDateTime.ToString("dddd, MMMM dd");
            EventTitleLabel.Text = loadAppointment.Name;
            SetupDescription(loadAppointment.Description);
            EventColorBoxView.Color = loadAppointment.Color;

            RecurrenceLayout.IsVisible = true;
            // EnglishFromRRule turns the stored recurrence rule into readable text, passing the
            // series end date as a short date string.
            RRuleEnglishLabel.Text = ALRITRA.Core.Helpers.CalendarHelper.EnglishFromRRule(loadAppointment.RRule, loadAppointment.EntryUntil.Value.ToShortDateString());
        }

        /// <summary>
        /// Called only for editable events. The labels follow this table: an exception that is not
        /// canceled gives "Cancel event" with Edit shown; a canceled exception gives "Delete" with
        /// Edit hidden; a repeating event gives "Cancel event"; anything else gives "Delete event".
        /// </summary>
        public void SetupButtonActions(AgendaAppointment loadAppointment)
        {
            if (ViewingDeletedEvent) return;

            AppointmentButtons.IsVisible = true;
            DeleteButton.IsVisible = true;

            //Exception event
            if (loadAppointment.IsException)
            {
                DeleteButtonLabel.Text = !loadAppointment.IsCanceled ? "Cancel event" : "Delete";
                EditButton.IsVisible = !loadAppointment.IsCanceled;
            }
            else
            {
                EditButton.IsVisible = true;
                DeleteButtonLabel.Text = loadAppointment.IsRepeating ? "Cancel event" : "Delete event";
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The branches mirror the labels from SetupButtonActions. Only a canceled exception and a
        /// plain event delete directly after confirming. For the other cases the choice popup
        /// opens, and this page acts only when a subscribed message such as DeleteEvent or
        /// CancelOccurrence arrives.
        /// </summary>
        private async void DeleteButton_Clicked(object sender, EventArgs e)
        {
            if (ViewingDeletedEvent) return;

            if (Appointment.IsException)
            {
                if (Appointment.IsCanceled)
                {
                    if (await UserDialogs.Instance.ConfirmAsync("All events and modified exceptions tied to this series will be deleted.", "Delete Series", "Delete"))
                    {
                        DeleteEvent();
                    }
                }
                else
                {
                    await ShowPopupPageAsync(new DeleteEventChoicePopup());
                }
            }
            else if (Appointment.IsRepeating)
            {
                await ShowPopupPageAsync(new DeleteEventChoicePopup());
            }
            else
            {
                if (await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this event?", "Confirm Delete", "Delete"))
                {
                    DeleteEvent();
                }
            }
        }

        private async void EditButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (ViewingDeletedEvent) return;
                // Canceled occurrences cannot be edited, which matches the Edit button being
                // hidden for them.
                if (!Appointment.IsEditable || Appointment.IsCanceled) return;

                // A repeating event asks whether to edit one occurrence or the series, through the
                // EditOccurrence and EditSeries messages. Any other editable event goes straight
                // to EditEventPage.
                if (Appointment.IsRepeating)
                {
                    await ShowPopupPageAsync(new EditEventChoicePopup());
                }
                else
                {
                    await PushNavigationPage(new EditEventPage(this, Appointment), false);
                }
            }
            catch (Exception ex)
            {
                // These handlers are async void, so an exception that escaped would not be
                // observed by a caller. Exceptions are reported through RaygunHelper instead.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void Category_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (ViewingDeletedEvent) return;

                if (Appointment == null) return;

                //If the appointment doesn't have a color set, it should be one of these
                if (string.IsNullOrEmpty(Appointment.ColorName))
                {
                    Appointment.ColorName = Appointment.IsEditable ? "cerulean" : "slategray";
                }

                await ShowPopupPageAsync(new ColorPickerPopup(Appointment.ColorName));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EditEvent()
        {
            try
            {
                await PushNavigationPage(new EditEventPage(this, Appointment), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void DeleteEvent()
        {
            try
            {
                // The spinner covers the request. On this path only the catch clears it.
                ShowPopupLoadingSpinner(string.Empty);

                var request = new DeleteEventRequest
                {
                    ItemId = Appointment.ItemID
                };

                // This calls the overload that takes a DeleteEventRequest, not this parameterless
                // handler. C# chooses the overload from the argument.
                var result = await DeleteEvent(request);

                await HandleDeleteEventResults(result);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EditOccurrence()
        {
            try
            {
                await PushNavigationPage(new EditEventPage(this, Appointment, true), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Cancels a single occurrence of a series by sending its start and end as tick strings.
        /// </summary>
        private async void CancelOccurrence()
        {
            try
            {
                // If this throws, the catch clears the spinner, as in DeleteEvent.
                ShowPopupLoadingSpinner(string.Empty);

                var request = new CancelOccurenceRequest
                {
                    ItemId = Appointment.ItemID
                };

                var startTime = Appointment.EntryStartDateTime;
                var endTime = Appointment.EntryEndDateTime;

                // Timed occurrences are converted from local time to UTC before sending. All-day
                // ones are sent as they are, so their dates do not shift. For example, at UTC+2 a
                // 09:00 local start is sent as the ticks of 07:00 UTC.
                if (!Appointment.IsAllDay)
                {
                    startTime = TimeZoneInfo.ConvertTimeToUtc(startTime, TimeZoneInfo.Local);
                    endTime = TimeZoneInfo.ConvertTimeToUtc(endTime, TimeZoneInfo.Local);
                }

                // DateTime.Ticks counts 100-nanosecond intervals; the request carries that count
                // as a decimal string.
                request.ExceptionStartDateTimeTicks = startTime.Ticks.ToString();
                request.ExceptionEndDateTimeTicks = endTime.Ticks.ToString();

                var result = await CancelOccurrence(request);

                await HandleCancelOccurrenceResults(result);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EditSeries()
        {
            try
            {
                //Get the series to edit
                var request = new GetEventRequest
                {
                    ItemId = Appointment.ItemID
                };

                // Uses the same ItemID to fetch the stored event, so that its series start and end
                // can replace the occurrence's own times before editing.
                var result = await _calendarApiService.GetEventAsync(request);

                if (result.Success)
                {
                    var dbEvent = result.Value.Event;

                    // The times on Appointment are overwritten in place, so they stay changed on
                    // this page after EditEventPage returns. If the fetch fails, the editor still
                    // opens, showing the occurrence's own times.
                    if (!Appointment.IsAllDay)
                    {
                        Appointment.EntryStartDateTime = TimeZoneInfo.ConvertTimeFromUtc(dbEvent.StartTime, TimeZoneInfo.Local);
                        Appointment.EntryEndDateTime = TimeZoneInfo.ConvertTimeFromUtc(dbEvent.EndTime, TimeZoneInfo.Local);
                    }
                    else
                    {
                        //For all day events, we want to show the date only.
                        Appointment.EntryStartDateTime = dbEvent.StartTime;
                        Appointment.EntryEndDateTime = dbEvent.EndTime;
                    }
                }

                // Passes false as the third argument and true as the fourth, unlike
                // EditOccurrence, which passes true as the third.
                await PushNavigationPage(new EditEventPage(this, Appointment, false, true), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region HTTP Handlers

        private async Task HandleGetEventResults(ALRITRA.Core.DTOs.ApiRequestResult<GetEventResult, GetEventError> result)
        {
            try
            {
                if (result.Success)
                {
                    if (!ViewingDeletedEvent)
                    {
                        // SetAgendaDetails is called below without updateAgendaView, so the agenda
                        // reload is flagged here directly, and only when a parent page exists.
                        ParentPage.RefreshEvents = true;

                        // Opening an event by ID counts as viewing it, so the calendar badge drops
                        // by one. This runs only on the first successful load, so returns from
                        // pushed pages do not lower the count again for the same event.
                        if (!ViewCounted)
                        {
                            ViewCounted = true;
                            // The new count is the stored AppSettings.CalendarBadgeCount minus
                            // one; a stored 3 becomes 2.
                            _badgeCountService.SetCalendarBadgeCount(AppSettings.CalendarBadgeCount - 1);
                        }
                    }

                    var dbEvent = result.Value.Event;

                    // The fetched times are converted from UTC to local in place on dbEvent,
                    // before the appointment is built from them. Optional timestamps are converted
                    // only when present.
                    dbEvent.StartTime = TimeZoneInfo.ConvertTimeFromUtc(dbEvent.StartTime, TimeZoneInfo.Local);
                    dbEvent.EndTime = TimeZoneInfo.ConvertTimeFromUtc(dbEvent.EndTime, TimeZoneInfo.Local);
                    if (dbEvent.LastEdited != null)
                    {
                        dbEvent.LastEdited = TimeZoneInfo.ConvertTimeFromUtc(dbEvent.LastEdited.Value, TimeZoneInfo.Local);
                    }
                    if (dbEvent.LastViewed != null)
                    {
                        dbEvent.LastViewed = TimeZoneInfo.ConvertTimeFromUtc(dbEvent.LastViewed.Value, TimeZoneInfo.Local);
                    }

                    // The appointment is built from the local start and end just computed. It
                    // replaces any earlier Appointment, so repeat fetches reflect server-side
                    // changes.
                    Appointment = new AgendaAppointment(dbEvent, dbEvent.StartTime, dbEvent.EndTime, false, false, false);

                    // Content is filled in first and then revealed. Both steps reach the screen
                    // through SetLoadingState's main-thread queue.
                    SetAgendaDetails(Appointment);
                    SetLoadingState(false);
                }
                else
                {
                    // NotFound and RecurrenceError show an alert and close the page. Any
                    // other error does the same, so the loading indicator is not left showing.
                    if (result.ErrorCode == GetEventError.NotFound || result.ErrorCode == GetEventError.RecurrenceError)
                    {
                        ShowErrorAlert("Error loading event", "Please check your connection and try again.");

                        SetLoadingState(false);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        ShowErrorAlert("Error loading event", "Please check your connection and try again.");

                        SetLoadingState(false);
                        await Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here, including one from PopAsync, is only reported. The page stays in
                // whatever state it had reached.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Wraps SetEventColorAsync. It returns null instead of throwing when the call fails, so a
        /// caller must check for null before reading Success or ErrorCode.
        /// </summary>
        private async Task<ALRITRA.Core.DTOs.ApiRequestResult<SetEventColorResult, SetEventColorError>> SetEventColor(SetEventColorRequest request)
        {
            try
            {
                var result = await _calendarApiService.SetEventColorAsync(request);
                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        #endregion
    }
}
