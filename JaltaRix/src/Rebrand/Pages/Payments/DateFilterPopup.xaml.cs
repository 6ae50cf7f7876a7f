/*
 * Lets the user pick a date range on a Telerik calendar and hands the result back through three
 * public properties that callers read once the popup has closed. The constructor seeds both dates
 * from the given range, shows the start month, disables Apply and can preselect the range. The
 * month buttons move the calendar's DisplayDate, and the DisplayDateChanged handler keeps the
 * title label in step. Apply copies the selection and sets ApplyFilter; the header action clears
 * both dates.
 */
using System;
using Telerik.XamarinForms.Input.Calendar;
using JaltaRix.Constants;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class DateFilterPopup : BaseBCPopupPage
    {
        /// <summary>
        /// These keep the constructor range unless Apply or the header action changes them, so
        /// closing from the header leaves the original range in place.
        /// </summary>
        public DateTimeOffset? StartDateTime { get; set; }
        public DateTimeOffset? EndDateTime { get; set; }
        public bool ApplyFilter { get; set; }


        public DateFilterPopup(DateTimeOffset startRange, DateTimeOffset endRange, bool selectDateRange = false)
        {
            InitializeComponent();

            StartDateTime = startRange;
            EndDateTime = endRange;

            // The title is set directly because the DisplayDateChanged handler is only attached
            // below, so this first assignment cannot update it.
            Calendar.DisplayDate = startRange.Date;
            SetDisplayMonthTitle(startRange);

            // Apply stays disabled until RadCalendar_SelectionChanged sees a selection.
            SetDateRangeButtonEnabled(false);

            Calendar.DisplayDateChanged += Calendar_DisplayDateChanged;

            if (selectDateRange)
            {
                PopulateSelectedDates();
            }
        }

        private void PopulateSelectedDates()
        {
            // Value is read without a check because the constructor has just set both dates.
            // DateTime drops the offset and keeps the clock time.
            var selectedDateRange = new DateTimeRange(StartDateTime.Value.DateTime, EndDateTime.Value.DateTime);
            Calendar.SelectedRange = selectedDateRange;
        }

        private void SetDisplayMonthTitle(DateTimeOffset month)
        {
            // Shows the full month name and four-digit year in the current culture.
            Device.InvokeOnMainThreadAsync(() => MonthTitleLabel.Text = month.Date.ToString("MMMM yyyy"));
        }

        private void SetDateRangeButtonEnabled(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    ApplyButton.IsEnabled = true;
                }
                else
                {
                    ApplyButton.IsEnabled = false;
                }
            });
        }

        private void Calendar_DisplayDateChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            try
            {
                // NewValue is typed as object. A value that is not a DateTime throws on this cast
                // and goes to the catch below.
                var displayDate = (DateTime)e.NewValue;
                SetDisplayMonthTitle((DateTimeOffset)displayDate);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        async private void SortButtonApplied_Async(object sender, EventArgs e)
        {
            try
            {
                // If nothing is selected, SelectedRange may be null. The dereference then throws,
                // the exception is reported, and the popup stays open.
                var dateTimeRange = Calendar.SelectedRange;
                StartDateTime = (DateTimeOffset)dateTimeRange.From;
                EndDateTime = (DateTimeOffset)dateTimeRange.To;

                // ApplyFilter is set to true only on this path.
                ApplyFilter = true;

                await ClosePopup();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        async private void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        private void SubtractMonthButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var current = Calendar.DisplayDate;
                // AddMonths keeps the day and clamps it to the month's length, so the 31st moving
                // into a 30-day month becomes the 30th.
                current = current.AddMonths(-1);
                SetCalendarDisplayDate(current);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void AddMonthButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var current = Calendar.DisplayDate;
                current = current.AddMonths(1);
                SetCalendarDisplayDate(current);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void SetCalendarDisplayDate(DateTime displayDate)
        {
            // The title then updates through Calendar_DisplayDateChanged.
            Device.BeginInvokeOnMainThread(() => Calendar.DisplayDate = displayDate);
        }

        private void RadCalendar_SelectionChanged(object sender, CalendarSelectionChangedEventArgs<object> e)
        {
            try
            {
                // Only a List<DateTime> enables Apply. Nothing here disables it again.
                if (e.AddedItems is System.Collections.Generic.List<DateTime>)
                {
                    SetDateRangeButtonEnabled(true);
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        async private void PopupHeader_OnActionTapped()
        {
            // Unlike closing from the header, this clears the range.
            StartDateTime = null;
            EndDateTime = null;
            ApplyFilter = false;

            await ClosePopup();
        }
    }
}
