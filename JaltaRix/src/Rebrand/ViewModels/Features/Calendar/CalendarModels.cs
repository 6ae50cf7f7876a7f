/*
 * Turns calendar entries from the API into bindable event items, groups those items by day, tracks
 * which month, week or day the calendar page shows, and prepares a separate editable copy of an
 * event for the create/edit form. An entry goes through CreateViewModelFromDTO, which maps it,
 * converts its UTC times to local display times, picks a color and a view stamp based on who owns
 * it, and builds its display strings. BuildGroupsForMonthOf makes one empty group per day, ready
 * to be filled with those items. CalendarNavigationPageViewModel keeps the mode and current date,
 * and recomputes the visible range and title after each move. Stored times stay in UTC, while the
 * Display* properties hold local times; all-day events are not converted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Models;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using JaltaRix.Rebrand.Helpers;
using TimeZoneNames;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.Calendar;

namespace JaltaRix.Rebrand.ViewModels.Features.Calendar
{
	/// <summary>
	/// One calendar entry prepared for display. Properties backed by SetProperty raise change
	/// notifications. Plain auto-properties such as StartTime, RRule or IsMultiDay do not, so the
	/// UI only sees a change to them when a notifying property is updated too.
	/// </summary>
	public class CalendarEventViewModel : ObservableObject
	{
        private string _displayViewStamp;
        private string _displayEditedWhenString;
        private string _displayTimeDescription;
        private string _displayFullDateTimeDescription;
        private string _displayRRuleDescription;
        private DateTime _displayLastEdited;
        private DateTime _displayLastViewed;
        private DateTime _displayStartDateTime;
        private DateTime _displayEndDateTime;
        private DateTime _displayDTStart;
        private DateTime _displayUntilDateTime;
        private string _subject;
        private string _notes;
        private bool _isRecurring;
        private bool _isRecurringEnabled;
        private bool _isAllDay;
        private bool _deleted;
        private string _colorName;
        private DateTime? _lastEdited;
        private Color _displayColor;

        // Properties
        public int ItemID { get; set; }
        /// <summary>
        /// Plain auto-properties, filled by the mapper or by the factory below. Changing them later
        /// does not refresh bound views.
        /// </summary>
        public int CaseID { get; set; }
        public int OwnerID { get; set; }
        public int? ParentItemID { get; set; }
        public bool IsCurrentUser { get; set; }
        public string DisplayInitials { get; set; }


        public string DisplayCreatedWhenString { get; set; }
        public bool IsException { get; set; }
        public bool IsCanceled { get; set; }
        public bool IsMultiDay { get; set; }
        /// <summary>
        /// Set only when the event is one day's slice of a multi-day event. BuildDisplayStrings
        /// uses it to choose "Starting at", "All day" or "Ends at".
        /// </summary>
        public MultiDayPositionType? MultiDayPosition { get; set; }

        /// <summary>
        /// Raw color name as stored on the entry. ColorName holds the resolved name, where
        /// "default-color" is replaced by an owner-dependent default.
        /// </summary>
        public string Color { get; set; }
        public Color DisplayColor
        {
            get => _displayColor;
            set => SetProperty(ref _displayColor, value);
        }
        public string ColorName
        {
            get => _colorName;
            set => SetProperty(ref _colorName, value);
        }
        public string DisplayViewStamp
        {
            get => _displayViewStamp;
            set => SetProperty(ref _displayViewStamp, value);
        }
        public string DisplayEditedWhenString
        {
            get => _displayEditedWhenString;
            set => SetProperty(ref _displayEditedWhenString, value);
        }
        public string DisplayTimeDescription
        {
            get => _displayTimeDescription;
            set => SetProperty(ref _displayTimeDescription, value);
        }
        public string DisplayFullDateTimeDescription
        {
            get => _displayFullDateTimeDescription;
            set => SetProperty(ref _displayFullDateTimeDescription, value);
        }
        public string DisplayRRuleDescription
        {
            get => _displayRRuleDescription;
            set => SetProperty(ref _displayRRuleDescription, value);
        }
        public DateTime DisplayStartDateTime
        {
            get => _displayStartDateTime;
            set => SetProperty(ref _displayStartDateTime, value);
        }
        public DateTime DisplayEndDateTime
        {
            get => _displayEndDateTime;
            set => SetProperty(ref _displayEndDateTime, value);
        }
        public DateTime DisplayDTStart
        {
            get => _displayDTStart;
            set => SetProperty(ref _displayDTStart, value);
        }
        public DateTime DisplayUntilDateTime
        {
            get => _displayUntilDateTime;
            set => SetProperty(ref _displayUntilDateTime, value);
        }
        public DateTime DisplayLastEdited
        {
            get => _displayLastEdited;
            set => SetProperty(ref _displayLastEdited, value);
        }
        public DateTime DisplayLastViewed
        {
            get => _displayLastViewed;
            set => SetProperty(ref _displayLastViewed, value);
        }
        public string Subject
        {
            get => _subject;
            set => SetProperty(ref _subject, value);
        }
        public string Notes
        {
            get => _notes;
            set => SetProperty(ref _notes, value);
        }
        public bool IsRecurring
        {
            get => _isRecurring;
            set => SetProperty(ref _isRecurring, value);
        }
        public bool IsRecurringEnabled
        {
            get => _isRecurringEnabled;
            set => SetProperty(ref _isRecurringEnabled, value);
        }
        public bool IsAllDay
        {
            get => _isAllDay;
            set => SetProperty(ref _isAllDay, value);
        }
        public bool Deleted
        {
            get => _deleted;
            set => SetProperty(ref _deleted, value);
        }
        public bool IsNew { get; set; }
        public string RRule { get; set; }
        public string CreatedInTimeZone { get; set; }        
        /// <summary>
        /// StartTime, EndTime and Until arrive in UTC for timed events. ProcessTimesFromUTC derives
        /// the local Display* values from them and overwrites Until and CreatedWhen in place.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime? DTStart { get; set; }
        public DateTime? Until { get; set; }
        public DateTime CreatedWhen { get; set; }
        public DateTime? LastEdited 
        { 
            get => _lastEdited;
            set => SetProperty(ref _lastEdited, value);
        }
        public DateTime? LastViewed { get; set; }

        public CalendarEventViewModel() {}

        /// <summary>
        /// Builds a display-ready item from an API entry. The optional multi-day arguments describe
        /// one day's slice of a longer event. The local times must be set before the view stamp and
        /// BuildDisplayStrings read them, which is why ProcessTimesFromUTC runs first.
        /// </summary>
        public static CalendarEventViewModel CreateViewModelFromDTO(CalendarEntryDTO apiEntryDTO, DateTime? multiDayStartDateTime = null, DateTime? multiDayEndDateTime = null, MultiDayPositionType? multidayPosition = null)
        {            
            var viewModel = App.Mapper.Map<CalendarEventViewModel>(apiEntryDTO);

            ProcessTimesFromUTC(viewModel, multiDayStartDateTime, multiDayEndDateTime, multidayPosition);

            // Having a parent item marks this entry as an exception to a recurring series.
            if(apiEntryDTO.ParentItemID != null)
            {
                viewModel.IsException = true;
            }

			// The presence of a position alone decides multi-day status; the start and end
			// arguments are not checked here.
			if (multidayPosition != null)
			{
                viewModel.IsMultiDay = true;
                viewModel.MultiDayPosition = multidayPosition;
			}

            // The entry's owner decides the default color, the initials and the view stamp. An
            // entry owned by the current user with "default-color" becomes "cerulean" and shows
            // "Viewed by" plus the coparent's name. Anyone else's entry becomes "slategray", and
            // its stamp reads "Viewed by you".
            if(apiEntryDTO.OwnerID == AppSettings.UserID)
            {
                viewModel.IsCurrentUser = true;

                viewModel.ColorName = apiEntryDTO.Color == "default-color" ? "cerulean" : apiEntryDTO.Color;
                viewModel.DisplayColor = AppCommonHelper.ColorFromString(viewModel.ColorName);
                viewModel.DisplayInitials = UserData.Initials;

                // DisplayLastViewed has already been converted to local time by
                // ProcessTimesFromUTC, so the stamp shows the viewer's local date and time.
                if(viewModel.LastViewed != null)
                {
                    viewModel.DisplayViewStamp = $"Viewed by {UserData.CoparentName} on {DateTimeHelper.DateTimeToLocalShortDatePattern(viewModel.DisplayLastViewed)} at {DateTimeHelper.DateTimeToLocalShortTimePattern(viewModel.DisplayLastViewed)}";
                }
            }
            else
            {
                viewModel.IsCurrentUser = false;

                viewModel.ColorName = apiEntryDTO.Color == "default-color" ? "slategray" : apiEntryDTO.Color;
                // The extra true argument changes how ColorFromString resolves the color for
                // entries the current user does not own.
                viewModel.DisplayColor = AppCommonHelper.ColorFromString(viewModel.ColorName, true);
                viewModel.DisplayInitials = UserData.CoparentInitials;

                if (viewModel.LastViewed != null)
                {
                    viewModel.DisplayViewStamp = $"Viewed by you on {DateTimeHelper.DateTimeToLocalShortDatePattern(viewModel.DisplayLastViewed)} at {DateTimeHelper.DateTimeToLocalShortTimePattern(viewModel.DisplayLastViewed)}";
                }
            }

            viewModel.BuildDisplayStrings();

            return viewModel;
        }

        /// <summary>
        /// Fills the time, full date-time, recurrence, created and edited strings from the item's
        /// current state. It depends on ProcessTimesFromUTC having run already. Strings whose
        /// conditions are not met keep their previous values, so a deleted item never gets a full
        /// date-time description.
        /// </summary>
        public void BuildDisplayStrings()
		{
			// Use UTC time to turn full Datetimes into strings returned in local         

            if (Deleted)
			{
                // Deleted items get only a single "date at time" string, built from the UTC
                // StartTime by a helper that converts it to local time.
                DisplayTimeDescription = $"{DateTimeHelper.UtcDateTimeToLocalDateAtTimePattern(StartTime)}";
            }
            else if(IsAllDay == false)
            {
                // The full description here is built from the UTC StartTime and EndTime of the
                // whole event, not from the per-day slice. DisplayTimeDescription below uses the
                // slice times.
                if (this.IsMultiDay)
                {
                    DisplayFullDateTimeDescription = $"{DateTimeHelper.UtcDateTimeToLocalDateAtTimePattern(this.StartTime)} - {DateTimeHelper.UtcDateTimeToLocalDateAtTimePattern(this.EndTime)}";

                    // A multi-day item with no position gets a full description but no short time
                    // description.
                    if (this.MultiDayPosition != null)
					{
						switch (this.MultiDayPosition)
						{
                            case MultiDayPositionType.Start:
                                DisplayTimeDescription = $"Starting at {DateTimeHelper.DateTimeToLocalShortTimePattern(DisplayStartDateTime)}";                       
                                break;
                            case MultiDayPositionType.Middle:
                                DisplayTimeDescription = $"All day";                       
                                break;
                            case MultiDayPositionType.End:
                                DisplayTimeDescription = $"Ends at {DateTimeHelper.DateTimeToLocalShortTimePattern(DisplayEndDateTime)}";                      
                                break;
                        }
                    }
                }
                else
				{
                    // A single-day timed event shows "start - end" as times only. The full form
                    // adds the start date once, because both ends fall on the same date.
                    DisplayTimeDescription = $"{DateTimeHelper.DateTimeToLocalShortTimePattern(DisplayStartDateTime)} - {DateTimeHelper.DateTimeToLocalShortTimePattern(DisplayEndDateTime)}";
                    DisplayFullDateTimeDescription = $"{DateTimeHelper.DateTimeToLocalShortDatePattern(DisplayStartDateTime)} at {DateTimeHelper.DateTimeToLocalShortTimePattern(DisplayStartDateTime)} - {DateTimeHelper.DateTimeToLocalShortTimePattern(DisplayEndDateTime)}";
                }
            }
            else if(IsAllDay == true)
            {
                DisplayTimeDescription = $"All day";
                DisplayFullDateTimeDescription = $"{DateTimeHelper.DateTimeToLocalShortDatePattern(DisplayStartDateTime)} - All day";
            }


            // A recurrence text is produced only when Until is set. A recurring event without
            // Until keeps whatever DisplayRRuleDescription already held.
            if (IsRecurring)
            {
                if(Until != null)
                {
                    // An end more than 3650 days (about ten years) after the start counts as
                    // open-ended, so an empty end text is passed. For a timed event Until is
                    // already local at this point, which makes this a local-to-local comparison.
                    if(Until.Value - DisplayStartDateTime > TimeSpan.FromDays(3650))
                    {
                        DisplayRRuleDescription = CalendarHelper.EnglishFromRRuleNewFormat(RRule, string.Empty);
                    }
                    else
                    {
                        // Formats the end as weekday name, full month name, day without leading
                        // zero, and four-digit year, using the current culture's names.
                        var DisplayUntilTime = Until.Value.ToString("dddd, MMMM d, yyyy");
                        DisplayRRuleDescription = CalendarHelper.EnglishFromRRuleNewFormat(RRule, DisplayUntilTime);
                    }
                }
            }

            // CreatedWhen was converted to local time in place by ProcessTimesFromUTC, so this
            // string reflects local time only after that call has run.
            DisplayCreatedWhenString = $"{DateTimeHelper.DateTimeToLocalShortDatePattern(CreatedWhen)} at {DateTimeHelper.DateTimeToLocalShortTimePattern(CreatedWhen)}";
            
            if (LastEdited != null)
            {
                DisplayEditedWhenString = $"{DateTimeHelper.DateTimeToLocalShortDatePattern(DisplayLastEdited)} at {DateTimeHelper.DateTimeToLocalShortTimePattern(DisplayLastEdited)}";
            }
        }

        /// <summary>
        /// Derives local display times from the UTC fields. It should run once per item, because it
        /// overwrites Until and CreatedWhen in place. ConvertTimeFromUtc returns values of Kind
        /// Local and rejects Local input, so a second call would fail or shift these values again.
        /// </summary>
        public static void ProcessTimesFromUTC(CalendarEventViewModel viewModel, DateTime? multiDayStartDateTime = null, DateTime? multiDayEndDateTime = null, MultiDayPositionType? multidayPosition = null)
        {
            // Process DisplayStartDateTime and DisplayEndDateTime
            // - These will be saved into the CalendarEventViewModel as values for display purposes only
            // - These will always be in local time
            if (viewModel.IsAllDay == false)
            {
                // For a multi-day slice the caller supplies the slice's start and end, and they
                // are used unchanged. Both must be non-null whenever a position is given, or
                // .Value throws InvalidOperationException.
                if (multidayPosition != null)
                {       
                    viewModel.DisplayStartDateTime = multiDayStartDateTime.Value;
                    viewModel.DisplayEndDateTime = multiDayEndDateTime.Value;
                }
                else
                {
                    viewModel.DisplayStartDateTime = TimeZoneInfo.ConvertTimeFromUtc(viewModel.StartTime, TimeZoneInfo.Local);
                    viewModel.DisplayEndDateTime = TimeZoneInfo.ConvertTimeFromUtc(viewModel.EndTime, TimeZoneInfo.Local);
                }

                // Do UNTIL if exists.
                if (viewModel.Until != null)
                {
                    // Until is converted only for timed events. An all-day event's Until stays as
                    // received, like its start and end.
                    viewModel.Until = TimeZoneInfo.ConvertTimeFromUtc(viewModel.Until.Value, TimeZoneInfo.Local);
                }
            }
            else
            {
                // All-day times are kept as calendar dates without conversion. Converting them
                // would move an event just after midnight UTC onto the previous day for users west
                // of UTC.
                viewModel.DisplayStartDateTime = viewModel.StartTime;
                viewModel.DisplayEndDateTime = viewModel.EndTime;
            }

            // Last viewed/edited
            if (viewModel.LastEdited != null)
            {
                viewModel.DisplayLastEdited = TimeZoneInfo.ConvertTimeFromUtc(viewModel.LastEdited.Value, TimeZoneInfo.Local);
            }

            if (viewModel.LastViewed != null)
            {
                viewModel.DisplayLastViewed = TimeZoneInfo.ConvertTimeFromUtc(viewModel.LastViewed.Value, TimeZoneInfo.Local);
            }

            // CreatedWhen
            viewModel.CreatedWhen = TimeZoneInfo.ConvertTimeFromUtc(viewModel.CreatedWhen, TimeZoneInfo.Local);
        }
    }

    /// <summary>
    /// The events for one day, plus the title shown above them. Because it derives from
    /// ObservableCollection, adding or removing events updates a grouped list view.
    /// </summary>
    public class CalendarEventGroupCollectionViewModel : ObservableCollection<CalendarEventViewModel>
    {
        public string GroupTitle { get; set; }
        public DateTime GroupDateTime { get; set; }
        public bool IsDayViewTitle { get; set; }
        public bool GroupTitleVisible { get; set; } = true;

        /// <summary>
        /// Builds a group with only its title visibility set; GroupTitle and GroupDateTime keep
        /// their default values.
        /// </summary>
        public CalendarEventGroupCollectionViewModel(bool groupTitleVisible, ObservableCollection<CalendarEventViewModel> appointments, CalendarNavigationMode mode) : base(appointments)
		{
            GroupTitleVisible = groupTitleVisible;
		}
        /// <summary>
        /// Day mode titles a group with the weekday name alone, because the page title already
        /// carries the date. Other modes append the short date so groups can be told apart.
        /// </summary>
        public CalendarEventGroupCollectionViewModel(DateTime groupDateTime, ObservableCollection<CalendarEventViewModel> appointments, CalendarNavigationMode mode) : base(appointments)
        {
            GroupDateTime = groupDateTime;


			if (mode == CalendarNavigationMode.Day)
			{
				GroupTitle = DateTimeHelper.DateTimeToLocalDayOfWeek(groupDateTime);
			}
			else
			{
				GroupTitle = DateTimeHelper.DateTimeToLocalDayOfWeek(groupDateTime) + ", " + DateTimeHelper.DateTimeToLocalShortDatePattern(groupDateTime);
            }
        }

        /// <summary>
        /// Returns one empty group for each date that CalendarHelper.GetMonthDays yields for the
        /// given month; events are added to the groups afterwards.
        /// </summary>
        public static ObservableCollection<CalendarEventGroupCollectionViewModel> BuildGroupsForMonthOf(DateTime dateTimeObject, CalendarNavigationMode mode)
        {
            List<DateTime> monthDays = CalendarHelper.GetMonthDays(dateTimeObject);

            return CreateAppointmentGroups(monthDays, mode);
        }

        /// <summary>
        /// Any exception is sent to Raygun in the background, and an empty collection is returned
        /// instead of a partly built one, so callers always receive a non-null list.
        /// </summary>
        private static ObservableCollection<CalendarEventGroupCollectionViewModel> CreateAppointmentGroups(List<DateTime> days, CalendarNavigationMode mode)
        {
            try
            {
                var noteCollections = new ObservableCollection<CalendarEventGroupCollectionViewModel>();

                foreach (DateTime dt in days)
                {
                    var domainObj = new ObservableCollection<CalendarEventViewModel>();

                    CalendarEventGroupCollectionViewModel notesCollection = new CalendarEventGroupCollectionViewModel(dt, domainObj, mode);

                    noteCollections.Add(notesCollection);
                }

                return noteCollections;
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new ObservableCollection<CalendarEventGroupCollectionViewModel>();
            }
        }
    }


    /// <summary>
    /// State for the main calendar page. NavigationCurrentDateTime is the anchor date; the visible
    /// range and title are derived from it and NavigationMode through UpdateNavigation. After
    /// changing either value directly, call UpdateNavigation to keep them in step.
    /// </summary>
    public class CalendarNavigationPageViewModel : BasePageViewModel
    {
        private CalendarNavigationMode _navigationMode;
        private string _navigationBarTitle;
        private string _navigationBarTimezone;
        private DateTime _navigationStartDateTime;
        private DateTime _navigationEndDateTime;
        private DateTime _navigationCurrentDateTime;
        private bool _viewingPopup;
        private bool _shouldShowNotificationAlert;
        private bool _hasUnseenDeletedEvents;
        private bool _showJumpButton;
        /// <summary>
        /// Raw entries from the API and the day groups bound to the list. Replacing either
        /// collection raises a notification, while changes inside a collection rely on its own
        /// change events.
        /// </summary>
        private List<CalendarEntryDTO> _apiCalendarEntries = new List<CalendarEntryDTO>();
        private ObservableCollection<CalendarEventGroupCollectionViewModel> _collectionViewItemSource = new ObservableCollection<CalendarEventGroupCollectionViewModel>();

        public CalendarNavigationMode NavigationMode
        {
            get => _navigationMode;
            set => SetProperty(ref _navigationMode, value);
        }
        public string CalendarNavigationTitle
        {
            get => _navigationBarTitle;
            set => SetProperty(ref _navigationBarTitle, value);
        }
        public string CalendarNavigationTimezone
        {
            get => _navigationBarTimezone;
            set => SetProperty(ref _navigationBarTimezone, value);
        }
        public DateTime NavigationStartDateTime
        {
            get => _navigationStartDateTime;
            set => SetProperty(ref _navigationStartDateTime, value);
        }
        public DateTime NavigationEndDateTime
        {
            get => _navigationEndDateTime;
            set => SetProperty(ref _navigationEndDateTime, value);
        }
        public DateTime NavigationCurrentDateTime
        {
            get => _navigationCurrentDateTime;
            set => SetProperty(ref _navigationCurrentDateTime, value);
        }
        public List<CalendarEntryDTO> ApiCalendarEntries
        {
            get => _apiCalendarEntries;
            set => SetProperty(ref _apiCalendarEntries, value);
        }
        public ObservableCollection<CalendarEventGroupCollectionViewModel> CollectionViewItemSource
        {
            get => _collectionViewItemSource;
            set => SetProperty(ref _collectionViewItemSource, value);
        }
        public bool ViewingPopup
        {
            get => _viewingPopup;
            set => SetProperty(ref _viewingPopup, value);
        }
        public bool ShouldShowNotificationAlert
        {
            get => _shouldShowNotificationAlert;
            set => SetProperty(ref _shouldShowNotificationAlert, value);
        }

        public bool HasUnseenDeletedEvents
        {
            get => _hasUnseenDeletedEvents;
            set => SetProperty(ref _hasUnseenDeletedEvents, value);
        }

        public bool ShowJumpButton
        {
            get => _showJumpButton;
            set => SetProperty(ref _showJumpButton, value);
        }

        // Members
        public int GraveyardPageNumber = 1;
        /// <summary>
        /// Public fields rather than properties, so changing them raises no change notification.
        /// They start at page 1 with 25 items per page.
        /// </summary>
        public int GraveyardPageSize = 25;

        /// <summary>
        /// Reads the standard time zone name for the app's zone in the current UI culture. It then
        /// derives range and title from the given date, and writes the elapsed construction time to
        /// the console.
        /// </summary>
        public CalendarNavigationPageViewModel(DateTime currentDateTime, CalendarNavigationMode mode = CalendarNavigationMode.Month)
        {
            var sw = new Stopwatch();
            sw.Start();

            NavigationCurrentDateTime = currentDateTime;
            NavigationMode = mode;

            var timezoneValues = TimeZoneNames.TZNames.GetNamesForTimeZone(App.GetTimeZoneInfo().Id, System.Globalization.CultureInfo.CurrentCulture.Name);
            CalendarNavigationTimezone = timezoneValues.Standard;

            UpdateNavigation();

            sw.Stop();
            System.Console.WriteLine("CalendarNavigationPageViewModel(): Time elapsed: {0}", sw.Elapsed);
        }

        /// <summary>
        /// The order matters only for readability: each step reads just NavigationMode and
        /// NavigationCurrentDateTime, and none reads another step's output.
        /// </summary>
        public void UpdateNavigation()
		{
            UpdateJumpButtonVisibility();
            UpdateStartAndEndTimes();
            UpdateTitle();
		}

		/// <summary>
		/// Deleted mode gets a fixed title. Any mode not listed leaves the previous title in place.
		/// </summary>
		public void UpdateTitle()
        {
            switch (NavigationMode)
            {
                default:
                    break;
                case CalendarNavigationMode.Month:
                    {
                        CalendarNavigationTitle = DateTimeHelper.DateTimeToMonthYearTitle(NavigationCurrentDateTime);
                        break;
                    }
                case CalendarNavigationMode.Week:
                    {
                        CalendarNavigationTitle = $"Week of {NavigationCurrentDateTime:MMMM d, yyyy}";
                        break;
                    }
                case CalendarNavigationMode.Day:
                    {
                        CalendarNavigationTitle = NavigationCurrentDateTime.ToString("MMMM d, yyyy");
                        break;
                    }
                case CalendarNavigationMode.Deleted:
                    {
                        CalendarNavigationTitle = "Deleted events";
                        break;
                    }
            }
        }

        /// <summary>
        /// Month and week ranges come from CalendarHelper at date precision. Day mode sets start
        /// and end to the same midnight. Deleted and other modes leave the previous range
        /// unchanged.
        /// </summary>
        public void UpdateStartAndEndTimes()
        {
            switch (NavigationMode)
            {
                default:
                    break;
                case CalendarNavigationMode.Month:
                    {
                        NavigationStartDateTime = CalendarHelper.FirstDayOfMonth(NavigationCurrentDateTime.Date);
                        NavigationEndDateTime = CalendarHelper.LastDayOfMonth(NavigationCurrentDateTime.Date);
                        break;
                    }
                case CalendarNavigationMode.Week:
                    {
                        NavigationStartDateTime = CalendarHelper.FirstDayOfWeek(NavigationCurrentDateTime.Date);
                        NavigationEndDateTime = CalendarHelper.LastDayOfWeek(NavigationCurrentDateTime.Date);
                        break;
                    }
                case CalendarNavigationMode.Day:
                    {
                        NavigationStartDateTime = NavigationCurrentDateTime.Date;
                        NavigationEndDateTime = NavigationCurrentDateTime.Date;
                        break;
                    }
            }
        }

        /// <summary>
        /// AddMonths keeps the day number when possible and otherwise clamps it: day 31 moved into
        /// a 30-day month becomes day 30. Navigating back afterwards stays on day 30. In Deleted
        /// mode the date does not move, but the navigation state is still refreshed.
        /// </summary>
        public void NavigateForwards()
        {
            switch (NavigationMode)
            {
                case CalendarNavigationMode.Month:
                    {
                        NavigationCurrentDateTime = NavigationCurrentDateTime.AddMonths(1);
                        break;
                    }
                case CalendarNavigationMode.Week:
                    {
                        NavigationCurrentDateTime = NavigationCurrentDateTime.AddDays(7);
                        break;
                    }
                case CalendarNavigationMode.Day:
                    {
                        NavigationCurrentDateTime = NavigationCurrentDateTime.AddDays(1);
                        break;
                    }
            }

            UpdateNavigation();
        }

        /// <summary>
        /// Mirrors NavigateForwards with negative steps, including the same clamping of the day
        /// number by AddMonths.
        /// </summary>
        public void NavigateBackwards()
        {
            switch (NavigationMode)
			{
				case CalendarNavigationMode.Month:
                    {
                        NavigationCurrentDateTime = NavigationCurrentDateTime.AddMonths(-1);
                        break;
                    }
                case CalendarNavigationMode.Week:
                    {
                        NavigationCurrentDateTime = NavigationCurrentDateTime.AddDays(-7);
                        break;
                    }
                case CalendarNavigationMode.Day:
                    {
                        NavigationCurrentDateTime = NavigationCurrentDateTime.AddDays(-1);
                        break;
                    }
            }

            UpdateNavigation();
        }

        /// <summary>
        /// Shows the jump button in Day mode whenever the shown date differs from today's local
        /// date. In other modes the flag keeps its last value.
        /// </summary>
        public void UpdateJumpButtonVisibility()
        {
            if(NavigationMode == CalendarNavigationMode.Day)
            {
                if (NavigationCurrentDateTime.Date != DateTime.Now.Date)
                {
                    ShowJumpButton = true;
                }
                else
                {
                    ShowJumpButton = false;
                }
            }
        }
    }

    /// <summary>
    /// Backs the create/edit form. FormEvent is the working copy the form binds to, and
    /// EditingEventViewModel is the item it started from. TimeZoneEnglish holds the standard name
    /// of the app's time zone in the current culture.
    /// </summary>
    public class CreateOrEditEventPageViewModel : BasePageViewModel
    {
        private CalendarEventViewModel _formEventViewModel;
        private CalendarEventViewModel _editingEventViewModel;
        private CreateOrEditEventType _createOrEditEventType;
        private string _timeZoneEnglish;

        public CalendarEventViewModel FormEvent
        {
            get => _formEventViewModel;
            set => SetProperty(ref _formEventViewModel, value);
        }
        public CalendarEventViewModel EditingEventViewModel
        {
            get => _editingEventViewModel;
            set => SetProperty(ref _editingEventViewModel, value);
        }
        public CreateOrEditEventType CreateOrEditEventType
        {
            get => _createOrEditEventType;
            set => SetProperty(ref _createOrEditEventType, value);
        }

        public string TimeZoneEnglish
        {
            get => _timeZoneEnglish;
            set => SetProperty(ref _timeZoneEnglish, value);
        }

		/// <summary>
		/// The copy covers only the fields listed. Others, such as CaseID, ParentItemID,
		/// CreatedWhen, LastEdited, ColorName, Deleted and IsRecurringEnabled, keep their defaults
		/// on FormEvent. DisplayColor is resolved from the raw Color, not from the resolved
		/// ColorName.
		/// </summary>
		public CreateOrEditEventPageViewModel(CalendarEventViewModel eventViewModel, CreateOrEditEventType createOrEditEventType)
        {
            EditingEventViewModel = eventViewModel;
            CreateOrEditEventType = createOrEditEventType;

            var tzValues = TimeZoneNames.TZNames.GetNamesForTimeZone(App.GetTimeZoneInfo().Id, System.Globalization.CultureInfo.CurrentCulture.Name);
            TimeZoneEnglish = tzValues.Standard;

            // *** IMPORTANT! ***
            /// Object referencing issue - 
            /// - We do not want the form event to be a reference to the editing event. 
            /// - If we make it a reference, then all changes to FormEvent will affect the EditingEvent
            /// - Instead, we'll assign each value separately.            
            FormEvent = new CalendarEventViewModel()
            {
                ItemID = eventViewModel.ItemID,
                OwnerID = eventViewModel.OwnerID,
                Subject = eventViewModel.Subject,
                Notes = eventViewModel.Notes,
                StartTime = eventViewModel.StartTime,
                EndTime = eventViewModel.EndTime,
                DTStart = eventViewModel.DTStart,
                Until = eventViewModel.Until,
                DisplayDTStart = eventViewModel.DisplayDTStart,
                DisplayUntilDateTime = eventViewModel.DisplayUntilDateTime,
                IsAllDay = eventViewModel.IsAllDay,
                IsCanceled = eventViewModel.IsCanceled,
                IsException = eventViewModel.IsException,
                IsCurrentUser = eventViewModel.IsCurrentUser,
                IsMultiDay = eventViewModel.IsMultiDay,
                IsNew = eventViewModel.IsNew,
                IsRecurring = eventViewModel.IsRecurring,
                RRule = eventViewModel.RRule,
                Color = eventViewModel.Color,
                DisplayColor = AppCommonHelper.ColorFromString(eventViewModel.Color),
            };

            // A recurring all-day event with a series start shows the series start date on both
            // start and end. Plain all-day events use their stored dates unconverted. Timed events
            // are converted from UTC to local, which requires StartTime and EndTime not to be of
            // Kind Local.
            if(FormEvent.IsAllDay == true && FormEvent.IsRecurring == true && FormEvent.DTStart != null)
            {
                FormEvent.DisplayStartDateTime = eventViewModel.DTStart.Value;
                FormEvent.DisplayEndDateTime = eventViewModel.DTStart.Value;
            }
            else if(FormEvent.IsAllDay == true)
            {
                FormEvent.DisplayStartDateTime = eventViewModel.StartTime;
                FormEvent.DisplayEndDateTime = eventViewModel.EndTime;
            }
            else
            {
                FormEvent.DisplayStartDateTime = TimeZoneInfo.ConvertTimeFromUtc(eventViewModel.StartTime, TimeZoneInfo.Local);
                FormEvent.DisplayEndDateTime = TimeZoneInfo.ConvertTimeFromUtc(eventViewModel.EndTime, TimeZoneInfo.Local);
            }

            // When editing a single occurrence, the recurrence data is cleared from the copy, so
            // the form treats it as a one-off event. The original item keeps its rule.
            if(CreateOrEditEventType == CreateOrEditEventType.EditOccurence)
            {
                FormEvent.IsRecurring = false;
                FormEvent.RRule = string.Empty;
                FormEvent.Until = null;
            }
        }

        /// <summary>
        /// Starts a new event owned by the current user. Stored times are set to UTC now and
        /// display times to local now, so start and end are equal until the user changes them. Only
        /// this path enables the recurrence option.
        /// </summary>
        public CreateOrEditEventPageViewModel()
        {
            var tzValues = TimeZoneNames.TZNames.GetNamesForTimeZone(App.GetTimeZoneInfo().Id, System.Globalization.CultureInfo.CurrentCulture.Name);
            TimeZoneEnglish = tzValues.Standard;

            FormEvent = new CalendarEventViewModel()
            {
                OwnerID = AppSettings.UserID,
                StartTime = DateTime.UtcNow,
                EndTime = DateTime.UtcNow,
                DTStart = DateTime.UtcNow,
                Until = DateTime.UtcNow,
                DisplayStartDateTime = DateTime.Now,
                DisplayEndDateTime = DateTime.Now,
                DisplayDTStart = DateTime.Now,
                DisplayUntilDateTime = DateTime.Now,
                DisplayColor = AppCommonHelper.ColorFromString("cerulean"),
                Color = "cerulean",
                IsRecurringEnabled = true,
            };
            CreateOrEditEventType = CreateOrEditEventType.CreateEvent;
        }
    }

    /// <summary>
    /// Page view model with no state or behavior of its own; it gets change notification from the
    /// JaltaRix.Models ObservableObject base.
    /// </summary>
    public class EventDetailsPageViewModel : JaltaRix.Models.ObservableObject
    {
        public EventDetailsPageViewModel()
        {
        }
    }
}
