/*
 * Shows a Telerik calendar in a popup so the user can pick a date range, which is then exposed
 * through StartDateTime and EndDateTime. The constructor opens the calendar on the given month,
 * greys out the confirm button and subscribes to display-date changes. The month and today buttons
 * only change Calendar.DisplayDate, and the resulting DisplayDateChanged event is what refreshes
 * the month title. A selection enables the confirm button, and confirming copies the range into
 * the properties and closes the popup. Each event handler catches its exceptions and reports them
 * through RaygunHelper.SendInBackground.
 */
using System;
using System.Collections.Generic;
using Telerik.XamarinForms.Input.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateFilterPopup
    {
        /// <summary>
        /// Stays null until the confirm button is pressed, then holds the selected range's From
        /// value converted from DateTime.
        /// </summary>
        public DateTimeOffset? StartDateTime { get; set; }
        public DateTimeOffset? EndDateTime { get; set; }

        public DateFilterPopup(DateTime currentMonth)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            // Set the display date to to the provided current month
            Calendar.DisplayDate = currentMonth.Date;

            // Set the display month label with today's month
            SetDisplayMonthTitle(currentMonth.Date);

            // Disable the select date range button
            SetDateRangeButtonEnabled(false);

            // Subscribed only after the initial DisplayDate assignment, so that first assignment
            // does not reach the handler, which is why the title is set explicitly above.
            Calendar.DisplayDateChanged += Calendar_DisplayDateChanged;
        }

        private void SetDisplayMonthTitle(DateTime month)
        {
            // The "MMMM yyyy" format gives the full month name in the current culture followed by
            // the four-digit year.
            Device.InvokeOnMainThreadAsync(() => MonthTitleLabel.Text = month.Date.ToString("MMMM yyyy"));
        }

        private void SetDateRangeButtonEnabled(bool value)
        {
            // Both branches run on the UI thread. In the code here, false is passed only from the
            // constructor.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    SelectDateRangeButton.IsEnabled = true;
                    SelectDateRangeButton.BackgroundColor = Color.FromHex("#0A6968");
                }
                else
                {
                    SelectDateRangeButton.IsEnabled = false;
                    SelectDateRangeButton.BackgroundColor = Color.LightGray;
                }
            });
        }

        private void JumpToTodayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Passes the current time rather than just the date, unlike TodayButton_Clicked,
                // but both land on the same month.
                SetCalendarDisplayDate(DateTime.Now);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SubtractMonthButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                DateTime currentDisplayDate = Calendar.DisplayDate;
                // AddMonths clamps the day, so the 31st minus one month in a 30-day month becomes
                // the 30th. Only the month matters for the display.
                DateTime nextDisplayDate = currentDisplayDate.AddMonths(-1);
                SetCalendarDisplayDate(nextDisplayDate);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void AddMonthButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                DateTime currentDisplayDate = Calendar.DisplayDate;
                DateTime nextDisplayDate = currentDisplayDate.AddMonths(1);
                SetCalendarDisplayDate(nextDisplayDate);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void TodayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetCalendarDisplayDate(DateTime.Now.Date);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SelectDateRangeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If no range is selected and this is null, the exception is reported and the
                // popup stays open.
                DateTimeRange selectedRange = Calendar.SelectedRange;

                StartDateTime = selectedRange.From;
                EndDateTime = selectedRange.To;

                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void RadCalendar_SelectionChanged(object sender, CalendarSelectionChangedEventArgs<object> e)
        {
            try
            {
                // Only a List<DateTime> of added items enables the button. Any other shape leaves
                // it as it was.
                if (e.AddedItems is List<DateTime>)
                {
                    SetDateRangeButtonEnabled(true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void Calendar_DisplayDateChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            try
            {
                // A NewValue that is not a DateTime throws here and goes to the catch block.
                DateTime displayDate = (DateTime)e.NewValue;
                SetDisplayMonthTitle(displayDate);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetCalendarDisplayDate(DateTime displayDate)
        {
            // Posted to the UI thread, so the new date and its DisplayDateChanged event take
            // effect after the calling click handler has returned.
            Device.BeginInvokeOnMainThread(() =>
            {
                Calendar.DisplayDate = displayDate;
            });
        }
    }
}
