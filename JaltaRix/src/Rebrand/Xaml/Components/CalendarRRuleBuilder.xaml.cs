/*
 * Drives a recurrence-rule editor view that turns an event's start and end times into the repeat
 * choices it allows, loads an existing rule string into the pickers and toggles, and sends every
 * user change to BuildRRule. UpdateBuilderViewModel is the entry point: it stores the event's
 * start and length, picks the lowest frequency the length allows, then either parses the stored
 * rule or resets the controls. Frequency, Interval, UntilType and the seven weekday flags are
 * state shared by the click and picker handlers. Each setter updates that state at once and queues
 * the visual changes on the main thread, so BuildRRule reads the new values even before the screen
 * redraws.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Helpers;
using JaltaRix.Models;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;

namespace JaltaRix.Rebrand.Xaml.Components
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarRRuleBuilder : ContentView
    {
        /// <summary>
        /// Flags read by SetLowestPossibleFrequency to choose the first allowed frequency; they
        /// start true, so daily is preferred until something changes them.
        /// </summary>
        private bool DailyEnabled { get; set; } = true;
        private bool WeeklyEnabled { get; set; } = true;
        private bool MonthlyEnabled { get; set; } = true;

        /// <summary>
        /// Display text for the final monthly position option, index 6, which shares its rule value
        /// with "last" at index 5.
        /// </summary>
        private const string LAST_DAY_OF_MONTH = "the last day of the month";

        /// <summary>
        /// Repeat count used by AddFrequencyIntervalToDateTime to push the default until date one
        /// period past the event's end.
        /// </summary>
        private int Interval { get; set; }
        private bool MondayToggled { get; set; }
        private bool TuesdayToggled { get; set; }
        private bool WednesdayToggled { get; set; }
        private bool ThursdayToggled { get; set; }
        private bool FridayToggled { get; set; }
        private bool SaturdayToggled { get; set; }
        private bool SundayToggled { get; set; }
        /// <summary>
        /// Start of the first occurrence, set by SetDateTimes; the first monthly position option is
        /// labelled from this value.
        /// </summary>
        private DateTime _repeatStartDateTime { get; set; }
        private DateTime _untilDateTime { get; set; }
        /// <summary>
        /// End minus start of the event; it decides which frequencies are allowed and is added to
        /// the start when computing the default until date.
        /// </summary>
        private TimeSpan _eventLengthTimeSpan { get; set; }

        /// <summary>
        /// Raised after the rule has been rebuilt for a newly picked until date, so the listener
        /// sees the updated RRule.
        /// </summary>
        public event Action<DateChangedEventArgs> OnUntilDateSelected;

        public string RRule { get; set; }
        public RRuleFrequency Frequency { get; set; }
        public RRuleUntilType UntilType { get; set; }

        public string RepeatDescriptionText { get; set; }
        
        public CalendarRRuleBuilder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SetDateTimes runs first and outside the queued block, so the start date and length exist
        /// before the options list is built and before SetFrequency computes the until date. Both
        /// branches rebuild the position options so their first label matches the current start
        /// date; only recurring events then load the stored rule.
        /// </summary>
        public void UpdateBuilderViewModel(CalendarEventViewModel formModel)
        {
            SetDateTimes(formModel.DisplayStartDateTime, formModel.DisplayEndDateTime);
            
            Device.BeginInvokeOnMainThread(()=> {
                SetLowestPossibleFrequency(formModel);

                if (formModel.IsRecurring)
                {
                    MonthlyPositionPicker.ItemsSource = CreateBuilderPickerOptions();
                    MonthlyPositionPicker.ItemDisplayBinding = new Binding("Display");

                    // Applying the stored rule after SetLowestPossibleFrequency lets the saved
                    // frequency, intervals and until type replace the defaults just chosen.
                    SetRrule(formModel.RRule, formModel.Until);
                }
                else
                {
                    MonthlyPositionPicker.ItemsSource = CreateBuilderPickerOptions();
                    MonthlyPositionPicker.ItemDisplayBinding = new Binding("Display");

                    // A non-recurring event gets the first entry of every picker and no selected
                    // weekdays.
                    ResetPickerIndexes();
                    ResetDaysOfWeek();
                }
            });
        }

        /// <summary>
        /// Gates frequencies by how long one occurrence lasts, so a repeat cannot start before the
        /// previous one ends. Example: a 3-day event is caught by the second branch, so daily is
        /// disabled and weekly and monthly stay enabled.
        /// </summary>
        private void SetDateTimes(DateTime eventStartDateTime, DateTime eventEndDateTime)
        {
            try
            {
                _eventLengthTimeSpan = eventEndDateTime - eventStartDateTime;
                _repeatStartDateTime = eventStartDateTime;

                // The first branch uses <=, so an event of exactly one day keeps daily enabled.
                // Exactly 7 days falls in the third branch, and 28 days or more disables all
                // three.
                if (_eventLengthTimeSpan <= TimeSpan.FromDays(1))
                {
                    SetDailyFrequencyEnabled(true);
                    SetWeeklyFrequencyEnabled(true);
                    SetMonthlyFrequencyEnabled(true);
                }
                else if (_eventLengthTimeSpan >= TimeSpan.FromDays(1) && _eventLengthTimeSpan < TimeSpan.FromDays(7))
                {
                    SetDailyFrequencyEnabled(false);
                    SetWeeklyFrequencyEnabled(true);
                    SetMonthlyFrequencyEnabled(true);
                }
                else if (_eventLengthTimeSpan >= TimeSpan.FromDays(7) && _eventLengthTimeSpan < TimeSpan.FromDays(28))
                {
                    SetDailyFrequencyEnabled(false);
                    SetWeeklyFrequencyEnabled(false);
                    SetMonthlyFrequencyEnabled(true);
                }
                else if (_eventLengthTimeSpan >= TimeSpan.FromDays(28))
                {
                    SetDailyFrequencyEnabled(false);
                    SetWeeklyFrequencyEnabled(false);
                    SetMonthlyFrequencyEnabled(false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Picks daily, then weekly, then monthly, taking the first one enabled. Example: a 10-day
        /// event has only monthly enabled, so the builder opens on Monthly.
        /// </summary>
        private void SetLowestPossibleFrequency(CalendarEventViewModel formModel)
        {
            try
            {
                if (DailyEnabled)
                {
                    formModel.IsRecurringEnabled = true;
                    SetFrequency(RRuleFrequency.Daily);
                }
                else if (WeeklyEnabled)
                {
                    formModel.IsRecurringEnabled = true;
                    SetFrequency(RRuleFrequency.Weekly);
                }
                else if (MonthlyEnabled)
                {
                    formModel.IsRecurringEnabled = true;
                    SetFrequency(RRuleFrequency.Monthly);
                }
                else
                {
                    // With no frequency possible, the form model is switched off as well as the
                    // builder, so the event is saved as non-recurring.
                    formModel.IsRecurring = false;
                    formModel.IsRecurringEnabled = false;
                    SetFrequency(RRuleFrequency.Disabled);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The default until date is the date of the first occurrence's end plus one period. It
        /// becomes the picker's minimum, so an earlier end date cannot be chosen.
        /// </summary>
        private void SetUntilDateTimeAndPicker()
        {
            // Example: an event ending at 11:00, with Frequency Weekly and Interval 1, gives
            // midnight seven days later on the calendar.
            _untilDateTime = AddFrequencyIntervalToDateTime(_repeatStartDateTime.Add(_eventLengthTimeSpan));
            RRuleUntilDatePicker.Date = _untilDateTime;
            RRuleUntilDatePicker.MinDate = _untilDateTime;
        }

        /// <summary>
        /// Drops the time of day and adds one frequency step. Every-other-week always adds 14 days
        /// whatever Interval holds, and Disabled returns the bare date.
        /// </summary>
        private DateTime AddFrequencyIntervalToDateTime(DateTime value)
        {
            switch (Frequency)
            {
                case RRuleFrequency.Daily:
                    return value.Date.AddDays(Interval);
                case RRuleFrequency.Weekly:
                    return value.Date.AddDays(Interval * 7);
                case RRuleFrequency.EveryOtherWeek:
                    return value.Date.AddDays(14);
                case RRuleFrequency.Monthly:
                    return value.Date.AddMonths(Interval);
                default:
                    return value.Date;
            }
        }

        /// <summary>
        /// Each Value is a rule fragment and each Display is its label, and the list's order
        /// matters: indexes 0 and 6 are the options that disable the weekday toggles. Values at
        /// indexes 5 and 6 are identical, so only the selected index tells them apart.
        /// </summary>
        public List<PickerItem<string, string>> CreateBuilderPickerOptions()
        {
            return new List<PickerItem<string, string>>()
            {
                new PickerItem<string,string>()
                {
                    // The empty value means repeat on the same day number as the start date, so
                    // this label depends on _repeatStartDateTime being set first.
                    Value = "",
                    Display = "the " + _repeatStartDateTime.ToDayWithSuffix()
                },
                new PickerItem<string,string>()
                {
                    Value = "BYSETPOS=1;",
                    Display = "first"
                },
                new PickerItem<string,string>()
                {
                    Value = "BYSETPOS=2;",
                    Display = "second"
                },
                new PickerItem<string,string>()
                {
                    Value = "BYSETPOS=3;",
                    Display = "third"
                },
                new PickerItem<string,string>()
                {
                    Value = "BYSETPOS=4;",
                    Display = "fourth"
                },
                new PickerItem<string,string>()
                {
                    Value = "BYSETPOS=-1;",
                    Display = "last"
                },
                new PickerItem<string,string>()
                {
                    Value = "BYSETPOS=-1;",
                    Display = LAST_DAY_OF_MONTH
                },
            };
        }

        /// <summary>
        /// Clears all seven weekday selections, then decides whether the toggles may be used.
        /// Weekly always enables them. Monthly enables them only for positions 1 to 5, because
        /// index 0 uses the start date's day number and index 6 uses the month's last day. Other
        /// frequencies leave the enabled state as it is.
        /// </summary>
        private void ResetDaysOfWeek()
        {
            SetDayOfWeekSelected(RRuleWeekdays.Sunday, SundayToggle, false, false);
            SetDayOfWeekSelected(RRuleWeekdays.Monday, MondayToggle, false, false);
            SetDayOfWeekSelected(RRuleWeekdays.Tuesday, TuesdayToggle, false, false);
            SetDayOfWeekSelected(RRuleWeekdays.Wednesday, WednesdayToggle, false, false);
            SetDayOfWeekSelected(RRuleWeekdays.Thursday, ThursdayToggle, false, false);
            SetDayOfWeekSelected(RRuleWeekdays.Friday, FridayToggle, false, false);
            SetDayOfWeekSelected(RRuleWeekdays.Saturday, SaturdayToggle, false, false);

            if (Frequency == RRuleFrequency.Weekly)
            {
                SetDaysToggledEnabled(true);
                return;
            }

            if (Frequency == RRuleFrequency.Monthly)
            {
                if (MonthlyPositionPicker.SelectedIndex == 0 || MonthlyPositionPicker.SelectedIndex == 6)
                {
                    SetDaysToggledEnabled(false);
                    return;
                }

                SetDaysToggledEnabled(true);
            }
        }

        /// <summary>
        /// Defaults pick index 0 of each picker; callers pass interval minus one, because the
        /// picker index is zero-based.
        /// </summary>
        private void ResetPickerIndexes(int dailyInterval = 0, int weeklyInterval = 0, int monthlyInterval = 0, int monthlyPosition = 0)
        {
            DailyIntervalPicker.SelectedIndex = dailyInterval;
            WeeklyIntervalPicker.SelectedIndex = weeklyInterval;
            MonthlyIntervalPicker.SelectedIndex = monthlyInterval;
            MonthlyPositionPicker.SelectedIndex = monthlyPosition;
        }

        /// <summary>
        /// Expects FREQ first and INTERVAL second, and for weekly rules BYDAY third. Example:
        /// "FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,WE" selects Weekly, weekly interval index 1, and Monday
        /// and Wednesday. A rule whose first part matches none of the three frequencies leaves the
        /// controls unchanged.
        /// </summary>
        public void SetRrule(string rrule, DateTime? untilDateTime)
        {
            if (!string.IsNullOrEmpty(rrule))
            {
                var ruleElements = rrule.Split(";");

                if (ruleElements != null && !string.IsNullOrEmpty(ruleElements[0]))
                {
                    if (ruleElements[0] == "FREQ=DAILY")
                    {
                        SetFrequency(RRuleFrequency.Daily);
                        
                        int interval = GetInterval(ruleElements[1]);
                        // INTERVAL=3 becomes daily picker index 2; the other pickers return to
                        // their first entry.
                        ResetPickerIndexes(interval - 1, 0, 0, 0);

                        ParseUntilType(rrule, untilDateTime);

                        return;
                    }

                    if (ruleElements[0] == "FREQ=WEEKLY")
                    {
                        // skipReset keeps the weekday flags from being cleared, so the days parsed
                        // next are the only ones changed from their current state.
                        SetFrequency(RRuleFrequency.Weekly, skipReset:true);

                        int interval = GetInterval(ruleElements[1]);
                        ResetPickerIndexes(0, interval - 1, 0, 0);

                        ParseDaysOfWeek(ruleElements[2]);

                        // Runs after SetFrequency, whose default until date would otherwise
                        // replace the date stored in the rule.
                        ParseUntilType(rrule, untilDateTime);

                        return;
                    }

                    if (ruleElements[0] == "FREQ=MONTHLY")
                    {
                        // Unlike weekly, the interval index is set before the frequency switch,
                        // and no BYDAY or BYSETPOS part is read back here.
                        int interval = GetInterval(ruleElements[1]);

                        ResetPickerIndexes(0, 0, interval - 1, 0);
                        SetFrequency(RRuleFrequency.Monthly, skipReset: true);

                        ParseUntilType(rrule, untilDateTime);
                    }
                }
            }
        }

        /// <summary>
        /// Strips the "INTERVAL=" prefix and parses the rest, so "INTERVAL=4" returns 4. Text that
        /// is not a number is reported through RaygunHelper and counts as 1, which selects picker
        /// index 0.
        /// </summary>
        public int GetInterval(string rruleInterval)
        {
            try
            {
                return Convert.ToInt32(rruleInterval.Replace("INTERVAL=", ""));
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                return 1;
            }
        }

        /// <summary>
        /// Matches two-letter day codes anywhere in the BYDAY text, so "MO,FR" selects Monday and
        /// Friday. Days not listed are left as they were, not cleared.
        /// </summary>
        public void ParseDaysOfWeek(string rruleDays)
        {
            try
            {
                var checkDayOfWeek = rruleDays.Replace("BYDAY=", "");

                if (checkDayOfWeek.Contains("SU")) SetDayOfWeekSelected(RRuleWeekdays.Sunday, SundayToggle, true, false);
                if (checkDayOfWeek.Contains("MO")) SetDayOfWeekSelected(RRuleWeekdays.Monday, MondayToggle, true, false);
                if (checkDayOfWeek.Contains("TU")) SetDayOfWeekSelected(RRuleWeekdays.Tuesday, TuesdayToggle, true, false);
                if (checkDayOfWeek.Contains("WE")) SetDayOfWeekSelected(RRuleWeekdays.Wednesday, WednesdayToggle, true, false);
                if (checkDayOfWeek.Contains("TH")) SetDayOfWeekSelected(RRuleWeekdays.Thursday, ThursdayToggle, true, false);
                if (checkDayOfWeek.Contains("FR")) SetDayOfWeekSelected(RRuleWeekdays.Friday, FridayToggle, true, false);
                if (checkDayOfWeek.Contains("SA")) SetDayOfWeekSelected(RRuleWeekdays.Saturday, SaturdayToggle, true, false);
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Decides Never or OnDate from the rule text and the stored date. An UNTIL date more than
        /// 90 years after now is read as Never. Example: a date 100 years ahead gives Never, and
        /// one a year ahead gives OnDate with the picker set to it.
        /// </summary>
        public void ParseUntilType(string rruleUntil, DateTime? untilDateTime)
        {
            try
            {
                if (rruleUntil.Contains("UNTIL="))
                {
                    if (untilDateTime.HasValue)
                    {
                        var checkForEternity = DateTime.Now.AddYears(90);

                        if (untilDateTime.Value > checkForEternity)
                        {
                            SetUntilType(RRuleUntilType.Never);
                        }
                        else
                        {
                            RRuleUntilDatePicker.Date = untilDateTime.Value;
                            SetUntilType(RRuleUntilType.OnDate);
                        }
                        
                    }
                    else
                    {
                        // UNTIL is present but no date was passed, so the picker keeps the default
                        // until date that SetFrequency computed.
                        SetUntilType(RRuleUntilType.OnDate);
                    }
                }
                else
                {
                    SetUntilType(RRuleUntilType.Never);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Every path recomputes the default until date. Only callers passing autoBuildRRule, the
        /// frequency buttons, rebuild the rule here; SetRrule relies on ParseUntilType, which calls
        /// SetUntilType and so rebuilds the rule at the end.
        /// </summary>
        public void SetFrequency(RRuleFrequency frequency, bool autoBuildRRule = false, bool skipReset = false)
        {
            switch (frequency)
            {
                case RRuleFrequency.Daily:
                    SetDailyFrequency();
                    break;
                case RRuleFrequency.Weekly:
                    SetWeeklyFrequency(skipReset);
                    break;
                case RRuleFrequency.Monthly:
                    SetMonthlyFrequency(skipReset);
                    break;
                // Every-other-week shares the weekly layout, and SetWeeklyFrequency stores
                // Frequency as Weekly.
                case RRuleFrequency.EveryOtherWeek:
                    SetWeeklyFrequency(skipReset);
                    break;
                case RRuleFrequency.Disabled:
                    SetNoFrequency();
                    break;
                default:
                    break;
            }

            // Runs after the switch, because AddFrequencyIntervalToDateTime reads the Frequency
            // value the switch has just set.
            SetUntilDateTimeAndPicker();

            if (autoBuildRRule)
            {
                BuildRRule();
            }
        }

        /// <summary>
        /// Frequency is set at once, while the highlight and the visible picker and layout changes
        /// are queued on the main thread. Daily has no weekday or monthly position controls, so
        /// both are hidden.
        /// </summary>
        private void SetDailyFrequency()
        {
            Frequency = RRuleFrequency.Daily;

            Device.BeginInvokeOnMainThread(()=> {
                DailyFrequencyButton.BackgroundColor = Color.FromHex("#8dd6e9");
                WeeklyFrequencyButton.BackgroundColor = Color.White;
                MonthlyFrequencyButton.BackgroundColor = Color.White;

                DailyIntervalPickerFrame.IsVisible = true;
                WeeklyIntervalPickerFrame.IsVisible = false;
                MonthlyIntervalPickerFrame.IsVisible = false;

                RepeatFrequencyOnDaysLayout.IsVisible = false;

                MonthlyDescriptorLabel.IsVisible = false;
                MonthlyPositionPickerLayout.IsVisible = false;
            });
        }

        private void SetWeeklyFrequency(bool skipReset = false)
        {
            Frequency = RRuleFrequency.Weekly;

            // Clearing the weekdays is skipped when a stored rule is about to set them.
            if(!skipReset) ResetDaysOfWeek();

            Device.BeginInvokeOnMainThread(()=> {
                DailyFrequencyButton.BackgroundColor = Color.White;
                WeeklyFrequencyButton.BackgroundColor = Color.FromHex("#8dd6e9");
                MonthlyFrequencyButton.BackgroundColor = Color.White;

                DailyIntervalPickerFrame.IsVisible = false;
                WeeklyIntervalPickerFrame.IsVisible = true;
                MonthlyIntervalPickerFrame.IsVisible = false;

                RepeatFrequencyOnDaysLayout.IsVisible = true;

                MonthlyDescriptorLabel.IsVisible = false;
                MonthlyPositionPickerLayout.IsVisible = false;
            });
        }

        /// <summary>
        /// Monthly shows the weekday layout, the descriptor label and the position picker, while
        /// ResetDaysOfWeek decides whether the day toggles can be used for the current position.
        /// </summary>
        private void SetMonthlyFrequency(bool skipReset = false)
        {
            Frequency = RRuleFrequency.Monthly;

            if(!skipReset) ResetDaysOfWeek();

            Device.BeginInvokeOnMainThread(()=> {
                DailyFrequencyButton.BackgroundColor = Color.White;
                WeeklyFrequencyButton.BackgroundColor = Color.White;
                MonthlyFrequencyButton.BackgroundColor = Color.FromHex("#8dd6e9");

                DailyIntervalPickerFrame.IsVisible = false;
                WeeklyIntervalPickerFrame.IsVisible = false;
                MonthlyIntervalPickerFrame.IsVisible = true;

                RepeatFrequencyOnDaysLayout.IsVisible = true;

                MonthlyDescriptorLabel.IsVisible = true;
                MonthlyPositionPickerLayout.IsVisible = true;
            });
        }

        /// <summary>
        /// Stores Disabled, unhighlights the three frequency buttons and hides every interval,
        /// weekday and monthly control.
        /// </summary>
        private void SetNoFrequency()
        {
            Frequency = RRuleFrequency.Disabled;

            Device.BeginInvokeOnMainThread(()=> {
                DailyFrequencyButton.BackgroundColor = Color.White;
                WeeklyFrequencyButton.BackgroundColor = Color.White;
                MonthlyFrequencyButton.BackgroundColor = Color.White;

                DailyIntervalPickerFrame.IsVisible = false;
                WeeklyIntervalPickerFrame.IsVisible = false;
                MonthlyIntervalPickerFrame.IsVisible = false;

                RepeatFrequencyOnDaysLayout.IsVisible = false;

                MonthlyDescriptorLabel.IsVisible = false;
                MonthlyPositionPickerLayout.IsVisible = false;
            });
        }

        /// <summary>
        /// Flips one weekday flag, rebuilds the rule with it, and returns the new state for the
        /// caller to show. An unknown weekday returns false and does not rebuild.
        /// </summary>
        public bool ToggleWeekdaySelectedValue(RRuleWeekdays weekday)
        {
            switch (weekday)
            {
                case RRuleWeekdays.Monday:
                    MondayToggled = !MondayToggled;
                    BuildRRule();
                    return MondayToggled;
                case RRuleWeekdays.Tuesday:
                    TuesdayToggled = !TuesdayToggled;
                    BuildRRule();
                    return TuesdayToggled;
                case RRuleWeekdays.Wednesday:
                    WednesdayToggled = !WednesdayToggled;
                    BuildRRule();
                    return WednesdayToggled;
                case RRuleWeekdays.Thursday:
                    ThursdayToggled = !ThursdayToggled;
                    BuildRRule();
                    return ThursdayToggled;
                case RRuleWeekdays.Friday:
                    FridayToggled = !FridayToggled;
                    BuildRRule();
                    return FridayToggled;
                case RRuleWeekdays.Saturday:
                    SaturdayToggled = !SaturdayToggled;
                    BuildRRule();
                    return SaturdayToggled;
                case RRuleWeekdays.Sunday:
                    SundayToggled = !SundayToggled;
                    BuildRRule();
                    return SundayToggled;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets a flag to a given value rather than flipping it; passing autoUpdateRRule false lets
        /// callers change several days and rebuild once.
        /// </summary>
        public void SetWeekdaySelectedValue(RRuleWeekdays weekday, bool value, bool autoUpdateRRule = true)
        {
            switch (weekday)
            {
                case RRuleWeekdays.Monday:
                    MondayToggled = value;
                    break;
                case RRuleWeekdays.Tuesday:
                    TuesdayToggled = value;
                    break;
                case RRuleWeekdays.Wednesday:
                    WednesdayToggled = value;
                    break;
                case RRuleWeekdays.Thursday:
                    ThursdayToggled = value;
                    break;
                case RRuleWeekdays.Friday:
                    FridayToggled = value;
                    break;
                case RRuleWeekdays.Saturday:
                    SaturdayToggled = value;
                    break;
                case RRuleWeekdays.Sunday:
                    SundayToggled = value;
                    break;
                default:
                    break;
            }

            if (autoUpdateRRule) BuildRRule();
        }

        /// <summary>
        /// Highlights a toggled button and whitens an untoggled one, with the colour change queued
        /// on the main thread.
        /// </summary>
        private static void SetButtonToggledState(PrimaryButton button, bool isToggled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                button.BackgroundColor = isToggled ? Color.FromHex("#8dd6e9") : Color.White; 
            });
        }

        /// <summary>
        /// UntilType is stored before the UI is queued, so the BuildRRule call at the end already
        /// sees the new choice. Never disables the date picker; OnDate enables it.
        /// </summary>
        public void SetUntilType(RRuleUntilType untilType)
        {
            UntilType = untilType;

            switch (untilType)
            {
                case RRuleUntilType.Never:
                    Device.BeginInvokeOnMainThread(()=> {
                        UntilTypeNeverButton.BackgroundColor = Color.FromHex("#8dd6e9");
                        UntilTypeOnDateButton.BackgroundColor = Color.White;
                        RRuleUntilDatePicker.IsEnabled = false;
                    });
                    break;
                case RRuleUntilType.OnDate:
                    Device.BeginInvokeOnMainThread(()=> {
                        UntilTypeNeverButton.BackgroundColor = Color.White;
                        UntilTypeOnDateButton.BackgroundColor = Color.FromHex("#8dd6e9");

                        RRuleUntilDatePicker.IsEnabled = true;
                    });
                    break;
                default:
                    break;
            }

            BuildRRule();
        }

        /// <summary>
        /// Frequency buttons pass autoBuildRRule true, so a click updates the layout, the default
        /// until date and the rule together.
        /// </summary>
        private void DailyFrequencyButton_Clicked(object sender, EventArgs e)
        {
            SetFrequency(RRuleFrequency.Daily, true);
        }

        private void WeeklyFrequencyButton_Clicked(object sender, EventArgs e)
        {
            SetFrequency(RRuleFrequency.Weekly, true);
        }

        private void MonthlyFrequencyButton_Clicked(object sender, EventArgs e)
        {
            SetFrequency(RRuleFrequency.Monthly, true);
        }

        /// <summary>
        /// Weekday clicks pass the day together with its button, so the selected day and the button
        /// shown stay matched.
        /// </summary>
        private void MondayToggle_Clicked(object sender, EventArgs e)
        {
            ToggleDayOfWeekSelected(RRuleWeekdays.Monday, MondayToggle);
        }

        private void TuesdayToggle_Clicked(object sender, EventArgs e)
        {
            ToggleDayOfWeekSelected(RRuleWeekdays.Tuesday, TuesdayToggle);
        }

        private void WednesdayToggle_Clicked(object sender, EventArgs e)
        {
            ToggleDayOfWeekSelected(RRuleWeekdays.Wednesday, WednesdayToggle);
        }

        private void ThursdayToggle_Clicked(object sender, EventArgs e)
        {
            ToggleDayOfWeekSelected(RRuleWeekdays.Thursday, ThursdayToggle);
        }

        private void FridayToggle_Clicked(object sender, EventArgs e)
        {
            ToggleDayOfWeekSelected(RRuleWeekdays.Friday, FridayToggle);
        }

        private void SaturdayToggle_Clicked(object sender, EventArgs e)
        {
            ToggleDayOfWeekSelected(RRuleWeekdays.Saturday, SaturdayToggle);
        }

        private void SundayToggle_Clicked(object sender, EventArgs e)
        {
            ToggleDayOfWeekSelected(RRuleWeekdays.Sunday, SundayToggle);
        }

        /// <summary>
        /// The until-type buttons go through SetUntilType, which rebuilds the rule.
        /// </summary>
        private void UntilTypeNeverButton_Clicked(object sender, EventArgs e)
        {
            SetUntilType(RRuleUntilType.Never);
        }

        private void UntilTypeOnDateButton_Clicked(object sender, EventArgs e)
        {
            SetUntilType(RRuleUntilType.OnDate);
        }

        /// <summary>
        /// The rule is rebuilt before the event is raised, so listeners read an RRule that already
        /// uses the new date.
        /// </summary>
        private void RRuleUntilDatePicker_OnDateSelected(DateChangedEventArgs e)
        {
            BuildRRule();

            OnUntilDateSelected?.Invoke(e);
        }

        /// <summary>
        /// A change to any interval picker rebuilds the rule from the current indexes.
        /// </summary>
        private void DailyIntervalPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            BuildRRule();
        }

        private void WeeklyIntervalPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            BuildRRule();
        }

        private void MonthlyIntervalPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            BuildRRule();
        }

        /// <summary>
        /// Positions 0 and 6 fix the day of the month, so the weekday toggles are disabled and
        /// cleared. Positions 1 to 5 pick a weekday occurrence, such as "second", and need the
        /// toggles. The rule is rebuilt in both cases.
        /// </summary>
        private void MonthlyPositionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (MonthlyPositionPicker.SelectedIndex == 0 || MonthlyPositionPicker.SelectedIndex == 6)
            {
                SetDaysToggledEnabled(false);
                ResetDaysOfWeek();
            }
            else
            {
                SetDaysToggledEnabled(true);
            }

            BuildRRule();
        }
    }
}
