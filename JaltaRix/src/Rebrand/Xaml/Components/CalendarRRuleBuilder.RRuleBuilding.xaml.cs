/*
 * Turns the control's pickers and day toggles into a recurrence rule string for a calendar entry,
 * and dims or restores the frequency buttons and the day-toggle grid. BuildRRule runs three steps
 * in a fixed order, and they share the RRule and Interval members. Step one replaces RRule with a
 * FREQ clause. Step two appends INTERVAL, BYDAY and position parts. Step three appends a UTC UNTIL
 * clause and refreshes the readable repeat label on the main thread.
 */
using System;
using System.Globalization;
using System.Text;
using ALRITRA.Core.Helpers;
using JaltaRix.Models;
using JaltaRix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    public partial class CalendarRRuleBuilder : ContentView
    {
        #region Methods
        /// <summary>
        /// Dims the label and grid to half opacity and also sets InputTransparent so taps pass
        /// through. Unlike the frequency setters below, this changes the views directly on the
        /// calling thread.
        /// </summary>
        private void SetDaysToggledEnabled(bool value)
        {
            if (value)
            {
                DaysOnLabel.Opacity = 1;
                DayTogglesGrid.Opacity = 1;
                DayTogglesGrid.IsEnabled = true;
                DayTogglesGrid.InputTransparent = false;
            }
            else
            {
                DaysOnLabel.Opacity = 0.5;
                DayTogglesGrid.Opacity = 0.5;
                DayTogglesGrid.IsEnabled = false;
                DayTogglesGrid.InputTransparent = true;
            }
        }

        private void SetDailyFrequencyEnabled(bool value)
        {
            // The flag is stored at once, but the button change is queued to the main thread, so
            // code reading the flag can run before the button looks different.
            DailyEnabled = value;
            
            if (value)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DailyFrequencyButton.Opacity = 1;
                    DailyFrequencyButton.IsEnabled = true;
                    DailyFrequencyButton.InputTransparent = false;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DailyFrequencyButton.Opacity = 0.5;
                    DailyFrequencyButton.IsEnabled = false;
                    DailyFrequencyButton.InputTransparent = true;
                });
            }
        }

        private void SetWeeklyFrequencyEnabled(bool value)
        {
            WeeklyEnabled = value;
            
            if (value)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    WeeklyFrequencyButton.Opacity = 1;
                    WeeklyFrequencyButton.IsEnabled = true;
                    WeeklyFrequencyButton.InputTransparent = false;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    WeeklyFrequencyButton.Opacity = 0.5;
                    WeeklyFrequencyButton.IsEnabled = false;
                    WeeklyFrequencyButton.InputTransparent = true;
                });
            }
        }

        private void SetMonthlyFrequencyEnabled(bool value)
        {
            MonthlyEnabled = value;
            
            if (value)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MonthlyFrequencyButton.Opacity = 1;
                    MonthlyFrequencyButton.IsEnabled = true;
                    MonthlyFrequencyButton.InputTransparent = false;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MonthlyFrequencyButton.Opacity = 0.5;
                    MonthlyFrequencyButton.IsEnabled = false;
                    MonthlyFrequencyButton.InputTransparent = true;
                });
            }
        }

        /// <summary>
        /// BuildRRules the rule for the class that will define how the calendar entry will be repeated
        /// </summary>
        public string BuildRRule()
        {
            // Order matters: only step one replaces RRule, while the later steps append to it.
            CompleteStepOneRRule();
            CompleteStepTwoRRule();
            CompleteStepThreeRule();
            return RRule;
        }

        private void CompleteStepOneRRule()
        {
            // EveryOtherWeek already carries INTERVAL=2 here, so step two adds no interval for it.
            switch (Frequency)
            {
                case RRuleFrequency.Daily:
                    RRule = "FREQ=DAILY;";
                    break;
                case RRuleFrequency.Weekly:
                    RRule = "FREQ=WEEKLY;";
                    break;
                case RRuleFrequency.EveryOtherWeek:
                    RRule = "FREQ=WEEKLY;INTERVAL=2;";
                    break;
                case RRuleFrequency.Monthly:
                    RRule = "FREQ=MONTHLY;";
                    break;
            }
        }

        private void CompleteStepTwoRRule()
        {
            switch (Frequency)
            {
                case RRuleFrequency.Daily:
                    // Picker indexes are zero-based, so index 2 gives Interval 3 and appends
                    // "INTERVAL=3;".
                    Interval = DailyIntervalPicker.SelectedIndex + 1;
                    RRule += string.Format("INTERVAL={0};", Interval);
                    break;
                case RRuleFrequency.Weekly:
                    Interval = WeeklyIntervalPicker.SelectedIndex + 1;
                    RRule += string.Format("INTERVAL={0};", Interval);
                    // For example, Weekly with index 0 and Monday and Friday toggled yields
                    // "FREQ=WEEKLY;INTERVAL=1;BYDAY=MO,FR;".
                    RRule += BuildByDayString();
                    break;
                case RRuleFrequency.EveryOtherWeek:
                    RRule += BuildByDayString();
                    break;
                case RRuleFrequency.Monthly:
                    Interval = MonthlyIntervalPicker.SelectedIndex + 1;
                    RRule += string.Format("INTERVAL={0};", Interval);
                    RRule += BuildByDayString();
                    // The position picker's Value is appended as it stands, with no separator
                    // added.
                    RRule += BuildBySetPosString();
                    break;
            }
        }

        private void CompleteStepThreeRule()
        {
            try
            {
                if (UntilType == RRuleUntilType.OnDate)
                {
                    // The local end-of-day time is converted to UTC. Format "s" gives
                    // yyyy-MM-ddTHH:mm:ss, and stripping dashes and colons plus a trailing Z
                    // leaves yyyyMMddTHHmmssZ.
                    var utcDateTime = TimeZoneInfo.ConvertTimeToUtc(GetProcessedUntilDateTime(), TimeZoneInfo.Local);
                    // RFC requires NO Ms on end eg. .000 
                    var untilStr = utcDateTime.ToString("s", CultureInfo.InvariantCulture).Replace("-", "").Replace(":", "");
                    untilStr += "Z";
                    RRule = $"{RRule}UNTIL={untilStr};";
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The label shows the local picker date in long form, not the UTC UNTIL
                        // value.
                        RepeatTextLabel.Text = CalendarHelper.EnglishFromRRuleNewFormat(RRule, RRuleUntilDatePicker.Date.ToString("dddd, MMMM d, yyyy"));
                    }); ;
                }
                else if (UntilType == RRuleUntilType.Indefinitely)
                {
                    // The label is given an empty end text, so it reads without an end date, yet
                    // RRule still gets an UNTIL 100 years ahead below. The queued lambda reads the
                    // RRule field when it runs, not when it is queued.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        RepeatTextLabel.Text = CalendarHelper.EnglishFromRRuleNewFormat(RRule, string.Empty);
                    }); ;
                    var utcDateTime = TimeZoneInfo.ConvertTimeToUtc(GetProcessedUntilDateTime(), TimeZoneInfo.Local);
                    // RFC requires NO Ms on end eg. .000 
                    var untilStr = utcDateTime.ToString("s", CultureInfo.InvariantCulture).Replace("-", "").Replace(":", "");
                    untilStr += "Z";
                    RRule = $"{RRule}UNTIL={untilStr};";
                }
            }
            catch (Exception e)
            {
                // Any exception is reported in the background and swallowed, so BuildRRule still
                // returns what was built before the failure.
                RaygunHelper.SendInBackground(e);
            }
        }

        private string BuildByDayString()
        {
            // The last-day-of-month choice overrides the toggles with all seven days. This check
            // reads MonthlyPositionPicker whatever the frequency, so it also affects weekly rules.
            if ((MonthlyPositionPicker.SelectedItem as JaltaRix.Models.PickerItem<string, string>)?.Display == LAST_DAY_OF_MONTH)
            {
                return "BYDAY=SU,MO,TU,WE,TH,FR,SA;";
            }
            var builder = new StringBuilder();
            // A comma is added only when the builder already has text, so days always come out in
            // SU to SA order.
            builder.Append(SundayToggled ? "SU" : "");
            builder.Append(MondayToggled ? (builder.Length == 0 ? "" : ",") + "MO" : "");
            builder.Append(TuesdayToggled ? (builder.Length == 0 ? "" : ",") + "TU" : "");
            builder.Append(WednesdayToggled ? (builder.Length == 0 ? "" : ",") + "WE" : "");
            builder.Append(ThursdayToggled ? (builder.Length == 0 ? "" : ",") + "TH" : "");
            builder.Append(FridayToggled ? (builder.Length == 0 ? "" : ",") + "FR" : "");
            builder.Append(SaturdayToggled ? (builder.Length == 0 ? "" : ",") + "SA" : "");
            // With no day toggled, no BYDAY clause is appended at all.
            return builder.Length != 0 ? string.Format("BYDAY={0};", builder) : "";
        }

        private string BuildBySetPosString()
        {
            // Empty when nothing is selected or the item is not a PickerItem<string, string>.
            return (MonthlyPositionPicker.SelectedItem as JaltaRix.Models.PickerItem<string, string>)?.Value ?? "";
        }

        private void ToggleDayOfWeekSelected(RRuleWeekdays weekday, PrimaryButton button)
        {
            var isToggled = ToggleWeekdaySelectedValue(weekday);
            // The button's look follows the value that the toggle call returns.
            SetButtonToggledState(button, isToggled);
        }
        
        private void SetDayOfWeekSelected(RRuleWeekdays weekday, PrimaryButton button, bool isToggled, bool autoUpdateRRule = true)
        {
            // autoUpdateRRule is passed only to the value setter; the button state is set
            // regardless.
            SetWeekdaySelectedValue(weekday, isToggled, autoUpdateRRule);
            SetButtonToggledState(button, isToggled);
        }

        public DateTime GetProcessedUntilDateTime()
        {
            //until defaults to the end of day specified (23:59:59)
            DateTime dateTime;
            if (UntilType == RRuleUntilType.OnDate)
            {
                // The picker's Date is midnight, so the three additions move it to 23:59:59 on the
                // chosen day.
                dateTime = RRuleUntilDatePicker.Date;
                dateTime = dateTime.AddHours(23);
                dateTime = dateTime.AddMinutes(59);
                dateTime = dateTime.AddSeconds(59);
                return dateTime;
            }

            if (UntilType == RRuleUntilType.Indefinitely)
            {
                dateTime = RRuleUntilDatePicker.Date;
                // Indefinite rules end 100 years after the picker date, at 23:59:59 on that day.
                dateTime = dateTime.AddYears(100);
                dateTime = dateTime.AddHours(23);
                dateTime = dateTime.AddMinutes(59);
                dateTime = dateTime.AddSeconds(59);
                return dateTime;
            }

            // Step three calls this only for OnDate and Indefinitely, so this value is only
            // reached by other callers.
            return DateTime.MaxValue;
        }
        #endregion
    }
}
