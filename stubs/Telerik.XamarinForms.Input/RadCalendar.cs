// Stands in for Telerik UI for Xamarin (Telerik.XamarinForms.Input), which no registry here serves.
// Written from the app's callers (CalendarPage, CalendarDayPage, the navigation and date-filter popups,
// TelerikCalendar): a plain Xamarin.Forms view that keeps the display date, view mode, selection,
// appointments and styles it is given, and raises its events when those change. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Input.Calendar;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadCalendar : View
    {
        public static readonly BindableProperty DisplayDateProperty = BindableProperty.Create(
            nameof(DisplayDate), typeof(DateTime), typeof(RadCalendar), DateTime.Today,
            coerceValue: (b, v) => ((RadCalendar)b).Clamp((DateTime)v),
            propertyChanged: (b, o, n) => ((RadCalendar)b).DisplayDateChanged?.Invoke(b, new ValueChangedEventArgs<object>(o, n)));

        public static readonly BindableProperty AppointmentsSourceProperty = BindableProperty.Create(
            nameof(AppointmentsSource), typeof(IEnumerable<IAppointment>), typeof(RadCalendar));

        private readonly List<DateTime> _selectedDates = new List<DateTime>();
        private readonly List<Element> _watchedAncestors = new List<Element>();
        private Page _page;
        private bool _nativeControlLoaded;
        private CalendarViewMode _viewMode = CalendarViewMode.Month;
        private DateTime _minDate = DateTime.MinValue;
        private DateTime _maxDate = DateTime.MaxValue;

        /// <summary>Raised once, when the page holding the calendar first appears (when a phone has made the native control).</summary>
        public event EventHandler NativeControlLoaded;

        public event EventHandler<ValueChangedEventArgs<object>> DisplayDateChanged;

        /// <summary>
        /// Raised when SelectedDate changes; PreviousValue and NewValue are the old and new SelectedDate.
        /// A range given through SelectedRange is kept without raising it.
        /// </summary>
        public event EventHandler<CalendarSelectionChangedEventArgs<object>> SelectionChanged;

        public event EventHandler<AppointmentTappedEventArgs> AppointmentTapped;

        public DateTime DisplayDate
        {
            get => (DateTime)GetValue(DisplayDateProperty);
            set => SetValue(DisplayDateProperty, value);
        }

        public DateTime MinDate
        {
            get => _minDate;
            set { _minDate = value; OnPropertyChanged(); DisplayDate = Clamp(DisplayDate); }
        }

        public DateTime MaxDate
        {
            get => _maxDate;
            set { _maxDate = value; OnPropertyChanged(); DisplayDate = Clamp(DisplayDate); }
        }

        public IEnumerable<IAppointment> AppointmentsSource
        {
            get => (IEnumerable<IAppointment>)GetValue(AppointmentsSourceProperty);
            set => SetValue(AppointmentsSourceProperty, value);
        }

        public CalendarViewMode ViewMode
        {
            get => _viewMode;
            private set { _viewMode = value; OnPropertyChanged(); }
        }

        public CalendarSelectionMode SelectionMode { get; set; } = CalendarSelectionMode.Single;

        public GridLinesDisplayMode GridLinesDisplayMode { get; set; }

        public double TitleHeight { get; set; }

        public CalendarAppointmentsStyle AppointmentsStyle { get; set; }
        public CalendarCellStyle DayCellStyle { get; set; }
        public CalendarCellStyle TodayCellStyle { get; set; }
        public CalendarCellStyle WeekendCellStyle { get; set; }
        public CalendarCellStyle OtherMonthCellStyle { get; set; }
        public CalendarCellStyle SelectedCellStyle { get; set; }
        public CalendarCellStyle DayNameCellStyle { get; set; }
        public CalendarCellStyle TitleCellStyle { get; set; }
        public CalendarCellStyle WeekNumberCellStyle { get; set; }
        public DayViewStyle DayViewStyle { get; set; }

        /// <summary>
        /// The first selected day, or null. Setting it is what tapping a day does: it selects that day, or
        /// in Range mode, when one other day is selected, the days from one to the other.
        /// </summary>
        public DateTime? SelectedDate
        {
            get => _selectedDates.Count > 0 ? _selectedDates[0] : (DateTime?)null;
            set
            {
                DateTime? previous = SelectedDate;
                var days = new List<DateTime>();
                if (value.HasValue)
                {
                    DateTime day = value.Value.Date;
                    if (SelectionMode == CalendarSelectionMode.Range && _selectedDates.Count == 1 && _selectedDates[0] != day)
                        days = DaysBetween(_selectedDates[0] < day ? _selectedDates[0] : day, _selectedDates[0] < day ? day : _selectedDates[0]);
                    else
                        days.Add(day);
                }

                var added = days.FindAll(d => !_selectedDates.Contains(d));
                var removed = _selectedDates.FindAll(d => !days.Contains(d));
                _selectedDates.Clear();
                _selectedDates.AddRange(days);
                if (added.Count == 0 && removed.Count == 0)
                    return;

                OnPropertyChanged();
                OnPropertyChanged(nameof(SelectedRange));
                SelectionChanged?.Invoke(this, new CalendarSelectionChangedEventArgs<object>(
                    previous, SelectedDate, added.Count > 0 ? added : null, removed.Count > 0 ? removed : null));
            }
        }

        /// <summary>The selected days from first to last, or null when none is selected.</summary>
        public DateTimeRange SelectedRange
        {
            get => _selectedDates.Count > 0 ? new DateTimeRange(_selectedDates[0], _selectedDates[_selectedDates.Count - 1]) : null;
            set
            {
                _selectedDates.Clear();
                if (value != null)
                    _selectedDates.AddRange(DaysBetween(value.From.Date, value.To.Date));
                OnPropertyChanged();
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        public bool TrySetViewMode(CalendarViewMode viewMode, bool isAnimated)
        {
            ViewMode = viewMode;
            return true;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            WatchForPage();
        }

        private DateTime Clamp(DateTime date)
        {
            if (date < _minDate)
                return _minDate;
            return date > _maxDate ? _maxDate : date;
        }

        private static List<DateTime> DaysBetween(DateTime from, DateTime to)
        {
            var days = new List<DateTime>();
            for (DateTime day = from; day <= to; day = day.AddDays(1))
                days.Add(day);
            return days;
        }

        // Finds the page above the calendar, following later re-parenting of any ancestor, so that
        // NativeControlLoaded can be raised when that page first appears.
        private void WatchForPage()
        {
            foreach (Element ancestor in _watchedAncestors)
                ancestor.PropertyChanged -= Ancestor_PropertyChanged;
            _watchedAncestors.Clear();
            if (_page != null)
                _page.Appearing -= Page_Appearing;
            _page = null;
            if (_nativeControlLoaded)
                return;

            for (Element element = Parent; element != null; element = element.Parent)
            {
                if (element is Page page)
                {
                    _page = page;
                    page.Appearing += Page_Appearing;
                    return;
                }

                element.PropertyChanged += Ancestor_PropertyChanged;
                _watchedAncestors.Add(element);
            }
        }

        private void Ancestor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Parent))
                WatchForPage();
        }

        private void Page_Appearing(object sender, EventArgs e)
        {
            _nativeControlLoaded = true;
            WatchForPage();
            NativeControlLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}
