/*
 * Builds an iCalendar recurrence rule string in a three-step popup wizard and hands it to the
 * parent event page. Step one picks daily, weekly or monthly repetition. Step two picks the
 * interval and, where shown, weekdays or a monthly position. Step three picks no end or an until
 * date. NextButton_Clicked dispatches on CurrentStep and fills the shared RRule string in order:
 * frequency prefix, then INTERVAL, BYDAY and BYSETPOS parts, then UNTIL. Step panels slide
 * horizontally with translate animations, and button colours show the current selections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using JaltaRix.Controls.Pages;
using JaltaRix.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Models;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RepeatFrequency = JaltaRix.Rebrand.Xaml.Components.RRuleFrequency;

namespace JaltaRix.Pages.CalendarV2
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RRulePickerPopup : BasePopupPage
	{
		/// <summary>
		/// Reset by CompleteStepOneRRule each time step two is completed and then appended to, so
		/// going back from step three and forward again rebuilds the rule rather than repeating
		/// parts.
		/// </summary>
		private string RRule { get; set; }
		private RepeatFrequency Frequency { get; set; }
		/// <summary>
		/// Holds the picker index plus one. SetUntilDateMinimum reads it, so CompleteStepTwoRRule
		/// must run first to set it.
		/// </summary>
		private int Interval { get; set; }
		private bool MondayToggled { get; set; }
		private bool TuesdayToggled { get; set; }
		private bool WednesdayToggled { get; set; }
		private bool ThursdayToggled { get; set; }
		private bool FridayToggled { get; set; }
		private bool SaturdayToggled { get; set; }
		private bool SundayToggled { get; set; }
		private bool StopsRepeating { get; set; }
		/// <summary>
		/// Set by any of the three frequency buttons and never cleared. It alone gates leaving step
		/// one, because SetNextButtonEnabled only changes colours.
		/// </summary>
		private bool StepOneComplete { get; set; }
		private bool StepThreeComplete { get; set; }
		private readonly IEventBuildingPage _parent;
		private readonly DateTime _eventStart;
		private readonly DateTime _eventEnd;
		private readonly bool _multiday;
		/// <summary>
		/// Takes the values 1 to 3. Only the StepXToY transition methods change it, and they do so
		/// before their animations run.
		/// </summary>
		private int CurrentStep { get; set; } = 1;
		/// <summary>
		/// Serves both as display text and as a sentinel in comparisons. It is the only way to tell
		/// this item apart from "the last", since both carry BYSETPOS=-1.
		/// </summary>
		private const string LAST_DAY_OF_MONTH = "the last day of the month";

		public RRulePickerPopup(IEventBuildingPage parent, DateTime eventStart, DateTime eventEnd)
		{
			InitializeComponent();
            _parent = parent;
            _eventStart = eventStart;
            _eventEnd = eventEnd;

            // Multi-day events hide frequencies whose period is shorter than the event. For
            // example, a 2-day event spans 2880 minutes, which is more than 1440, so Daily is
            // hidden. The limits 10080 and 40320 are 7 and 28 days.
            if (_eventStart.Date != _eventEnd.Date)
            {
	            _multiday = true;
	            
	            var minutesDifference = (eventEnd - eventStart).TotalMinutes;
	            if (minutesDifference > 1440) SetDaily.IsVisible = false;
	            if (minutesDifference > 10080) SetWeekly.IsVisible = false;
	            if (minutesDifference > 40320) SetMonthly.IsVisible = false;
            }

            // Index 0 has an empty Value, meaning repeat on the start date's day of the month with
            // no BYDAY or BYSETPOS. The other items supply a BYSETPOS that is combined with a
            // BYDAY list.
            var monthlyPositionList = new List<PickerItem<string, string>>
            {
	            new PickerItem<string, string>
	            {
		            Value = "",
		            Display = "the " + eventStart.ToDayWithSuffix()
	            },
                new PickerItem<string, string>
                {
	                Value = "BYSETPOS=1;",
	                Display = "the first"
                },
                new PickerItem<string, string>
                {
	                Value = "BYSETPOS=2;",
	                Display = "the second"
                },
                new PickerItem<string, string>
                {
	                Value = "BYSETPOS=3;",
	                Display = "the third"
                },
                new PickerItem<string, string>
                {
	                Value = "BYSETPOS=4;",
	                Display = "the fourth"
                },
                new PickerItem<string, string>
                {
	                Value = "BYSETPOS=-1;",
	                Display = "the last"
                },
                new PickerItem<string, string>
                {
	                Value = "BYSETPOS=-1;",
	                Display = LAST_DAY_OF_MONTH
                }
            };
            
            MonthlyPositionPicker.ItemsSource = monthlyPositionList;
            MonthlyPositionPicker.ItemDisplayBinding = new Binding("Display");

            // With index 0 selected, each interval defaults to 1, because the interval is the
            // index plus one.
            DailyIntervalPicker.SelectedIndex = 0;
            WeeklyIntervalPicker.SelectedIndex = 0;
            MonthlyIntervalPicker.SelectedIndex = 0;
            MonthlyPositionPicker.SelectedIndex = 0;
        }

		private async void CloseButton_Clicked(object sender, System.EventArgs e)
		{
            await ClosePopup();
        }

		private void NextButton_Clicked(object sender, System.EventArgs e)
		{
			try
			{
				// Step 2 always advances. It rebuilds the prefix before appending the step-two
				// parts, then shows Next as disabled until an end choice is made.
				switch (CurrentStep)
				{
					case 1:
						if (StepOneComplete)
						{
							CompleteStepOneRRule();
							CompleteStepOneState();
						}
						break;

					case 2:
						CompleteStepOneRRule();
						CompleteStepTwoRRule();
						CompleteStepTwoState();
						// Must come after CompleteStepTwoRRule, which sets the Interval this
						// reads.
						SetUntilDateMinimum();
						SetNextButtonEnabled(false);
						break;

					case 3:
						if (StepThreeComplete)
						{
							CompleteStepThreeRule();
							// The pop is not awaited. The parent has already received the rule
							// from CompleteStepThreeRule.
							PopupNavigation.Instance.PopAsync();
						}
						break;
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void PreviousButton_Clicked(object sender, System.EventArgs e)
		{
			// Reverses the layout changes the forward steps made. From step two, the Next button
			// spans both grid columns again. From step three, Next regains its enabled colours and
			// its "Next" text.
			switch (CurrentStep)
			{
				case 2:
					StepTwoToOne();
					PreviousButton.IsVisible = false;
					Grid.SetColumn(NextButton, 0);
					Grid.SetColumnSpan(NextButton, 2);
					break;

				case 3:
					StepThreeToTwo();
					SetNextButtonEnabled(true);
					NextButton.Text = "Next";
					break;
			}
		}

		private void MonthlyPositionPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Day toggles are hidden for the day-of-month option and for the last-day option,
			// because neither uses weekdays chosen by the user.
			DayToggles.IsVisible = !(MonthlyPositionPicker.SelectedIndex == 0 || (MonthlyPositionPicker.SelectedItem as PickerItem<string, string>)?.Display == LAST_DAY_OF_MONTH);
		}

		private void CompleteStepOneState()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// Places StepTwo one page width to the right before making it visible, so that
				// StepOneToTwo slides it in from off-screen.
				StepTwo.TranslationX = Application.Current.MainPage.Width;
				StepTwo.IsVisible = true;
				StepOneToTwo();

				PreviousButton.IsVisible = true;
				Grid.SetColumn(NextButton, 1);
				Grid.SetColumnSpan(NextButton, 1);
			});
		}

		private void CompleteStepTwoState()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				StepThree.TranslationX = Application.Current.MainPage.Width;
				StepThree.IsVisible = true;
				StepTwoToThree();

				NextButton.Text = "Finish";
			});
		}

		private void SetNextButtonEnabled(bool value)
		{
			// Changes colours only and never sets IsEnabled. Clicks are gated by StepOneComplete,
			// StepThreeComplete and CurrentStep.
			Device.InvokeOnMainThreadAsync(() =>
			{
				NextButton.BackgroundColor = value ? Color.FromHex("#0A6968") : Color.FromHex("#e2e2e2");
				NextButton.BorderColor = value ? Color.FromHex("#0A6968") : Color.FromHex("#e2e2e2");
				NextButton.TextColor = value ? Color.White : Color.FromHex("#636363");
			});
		}
		

		private void StepOneToTwo()
		{
			CurrentStep = 2;
			Device.InvokeOnMainThreadAsync(() =>
			{
				// The animations are started together and not awaited. CurrentStep has already
				// changed, so a quick second tap acts on the new step.
				Task.WhenAll(StepOne.TranslateTo(-StepOne.Width, StepOne.Y), StepTwo.TranslateTo(0, StepTwo.Y));
			});
		}

		private void StepTwoToOne()
		{
			CurrentStep = 1;
			Device.BeginInvokeOnMainThread(() =>
			{
				Task.WhenAll(StepOne.TranslateTo(0, StepOne.Y), StepTwo.TranslateTo(StepTwo.Width, StepTwo.Y));
			});
		}

		private void StepTwoToThree()
		{
			CurrentStep = 3;
			Device.BeginInvokeOnMainThread(() =>
			{
				Task.WhenAll(StepTwo.TranslateTo(-StepTwo.Width, StepTwo.Y), StepThree.TranslateTo(0, StepThree.Y));
			});
		}

		private void StepThreeToTwo()
		{
			CurrentStep = 2;
			Device.BeginInvokeOnMainThread(() =>
			{
				Task.WhenAll(StepTwo.TranslateTo(0, StepTwo.Y), StepThree.TranslateTo(StepThree.Width, StepThree.Y));
			});
		}

		private void SetDaily_Clicked(object sender, System.EventArgs e)
		{
			try
			{
				StepOneComplete = true;
				Frequency = RepeatFrequency.Daily;
				SetNextButtonEnabled(true);
				SetButtonToggledState(SetDaily, true);
				SetButtonToggledState(SetWeekly, false);
				SetButtonToggledState(SetMonthly, false);

				Device.BeginInvokeOnMainThread(() =>
				{
					DailyIntervalPickerFrame.IsVisible = true;
					WeeklyIntervalPickerFrame.IsVisible = false;
					MonthlyIntervalPickerFrame.IsVisible = false;
					DayToggles.IsVisible = false;
					MonthlyPositionPickerLayout.IsVisible = false;
					DayTogglesOnLabel.IsVisible = false;
				});
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void SetWeekly_Clicked(object sender, System.EventArgs e)
		{
			StepOneComplete = true;
			Frequency = RepeatFrequency.Weekly;
			SetNextButtonEnabled(true);
			SetButtonToggledState(SetDaily, false);
			SetButtonToggledState(SetWeekly, true);
			SetButtonToggledState(SetMonthly, false);

			DailyIntervalPickerFrame.IsVisible = false;
			WeeklyIntervalPickerFrame.IsVisible = true;
			MonthlyIntervalPickerFrame.IsVisible = false;
			MonthlyPositionPickerLayout.IsVisible = false;

			// Weekday choices are offered only for single-day events.
			DayToggles.IsVisible = DayTogglesOnLabel.IsVisible = !_multiday;
		}
		

		private void SetMonthly_Clicked(object sender, System.EventArgs e)
		{
			StepOneComplete = true;
			Frequency = RepeatFrequency.Monthly;
			SetNextButtonEnabled(true);
			SetButtonToggledState(SetDaily, false);
			SetButtonToggledState(SetWeekly, false);
			SetButtonToggledState(SetMonthly, true);

			DailyIntervalPickerFrame.IsVisible = false;
			WeeklyIntervalPickerFrame.IsVisible = false;
			MonthlyIntervalPickerFrame.IsVisible = true;
			DayToggles.IsVisible = false;
			DayTogglesOnLabel.IsVisible = false;
			// The monthly position picker is offered only for single-day events. When hidden, it
			// keeps its selection, which step two still reads.
			MonthlyPositionPickerLayout.IsVisible = !_multiday;
		}

		private void SundayToggle_Clicked(object sender, System.EventArgs e)
		{
			SundayToggled = !SundayToggled;
			SetButtonToggledState(SundayToggle, SundayToggled);
		}

		private void MondayToggle_Clicked(object sender, System.EventArgs e)
		{
            MondayToggled = !MondayToggled;
			SetButtonToggledState(MondayToggle, MondayToggled);
		}

		private void TuesdayToggle_Clicked(object sender, System.EventArgs e)
		{
			TuesdayToggled = !TuesdayToggled;
			SetButtonToggledState(TuesdayToggle, TuesdayToggled);
		}

		private void WednesdayToggle_Clicked(object sender, System.EventArgs e)
		{
			WednesdayToggled = !WednesdayToggled;
			SetButtonToggledState(WednesdayToggle, WednesdayToggled);
		}

		private void ThursdayToggle_Clicked(object sender, System.EventArgs e)
		{
			ThursdayToggled = !ThursdayToggled;
			SetButtonToggledState(ThursdayToggle, ThursdayToggled);
		}

		private void FridayToggle_Clicked(object sender, System.EventArgs e)
		{
			FridayToggled = !FridayToggled;
			SetButtonToggledState(FridayToggle, FridayToggled);
		}

		private void SaturdayToggle_Clicked(object sender, System.EventArgs e)
		{
			SaturdayToggled = !SaturdayToggled;
			SetButtonToggledState(SaturdayToggle, SaturdayToggled);
		}

		private void CompleteStepOneRRule()
		{
			// Assigns rather than appends, so RRule starts over each time this runs.
			// EveryOtherWeek fixes INTERVAL=2 here, so step two adds only BYDAY for it.
			switch (Frequency)
			{
				case RepeatFrequency.Daily:
					RRule = "FREQ=DAILY;";
					break;

				case RepeatFrequency.Weekly:
					RRule = "FREQ=WEEKLY;";
					break;

				case RepeatFrequency.EveryOtherWeek:
					RRule = "FREQ=WEEKLY;INTERVAL=2;";
					break;

				case RepeatFrequency.Monthly:
					RRule = "FREQ=MONTHLY;";
					break;
			}
		}

		private void CompleteStepTwoRRule()
		{
			// Example for Weekly: interval index 1 with Monday and Friday toggled gives
			// "FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,FR;". Example for Monthly: index 0 with "the
			// second" and Tuesday gives "FREQ=MONTHLY;INTERVAL=1;BYDAY=TU;BYSETPOS=2;".
			switch (Frequency)
			{
				case RepeatFrequency.Daily:
					Interval = DailyIntervalPicker.SelectedIndex + 1;
					RRule += $"INTERVAL={Interval};";
					break;

				case RepeatFrequency.Weekly:
					Interval = WeeklyIntervalPicker.SelectedIndex + 1;
					RRule += $"INTERVAL={Interval};";
					RRule += BuildByDayString();
					break;

				case RepeatFrequency.EveryOtherWeek:
					RRule += BuildByDayString();
					break;

				case RepeatFrequency.Monthly:
					Interval = MonthlyIntervalPicker.SelectedIndex + 1;
					RRule += $"INTERVAL={Interval};";
					// At index 0 neither BYDAY nor BYSETPOS is added, since BuildBySetPosString
					// returns the item's empty Value. The rule is then "FREQ=MONTHLY;INTERVAL=1;"
					// for an interval of 1.
					if (MonthlyPositionPicker.SelectedIndex != 0) RRule += BuildByDayString();
					RRule += BuildBySetPosString();
					break;
			}
		}

		private void CompleteStepThreeRule()
		{
			try
			{
				// With an end date, UNTIL marks the last second of the picked local day, converted
				// to UTC. For example, at UTC+2 that moment is 21:59:59Z on the same day.
				if (StopsRepeating)
				{
					// The end of the picked local date is converted to UTC. The "s" format
					// (yyyy-MM-ddTHH:mm:ss) has its dashes and colons removed, and Z is appended,
					// giving the iCalendar form yyyyMMddTHHmmssZ.
					var untilDateString = TimeZoneInfo.ConvertTimeToUtc(UntilDatePicker.Date.Date.AddDays(1).AddSeconds(-1), TimeZoneInfo.Local).ToString("s", CultureInfo.InvariantCulture).Replace("-", "").Replace(":", "");
					untilDateString += "Z";
					
					RRule += $"UNTIL={untilDateString};";
					_parent.SetRRule(RRule, UntilDatePicker.Date);
				}
				else
				{
					// With no end, the parent still receives an end date, set 100 years after the
					// picker's current date.
					_parent.SetRRule(RRule, UntilDatePicker.Date.AddYears(100));
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private string BuildByDayString()
		{
			// Listing all seven weekdays with BYSETPOS=-1 selects the last day of each month,
			// whatever weekday it falls on.
			if (Frequency == RepeatFrequency.Monthly && (MonthlyPositionPicker.SelectedItem as PickerItem<string, string>)?.Display == LAST_DAY_OF_MONTH)
			{
				return "BYDAY=SU,MO,TU,WE,TH,FR,SA;";
			}
			
			var sb = new StringBuilder();
			// Entries are emitted in a fixed Sunday-to-Saturday order. A comma is added only when
			// the builder already holds a day. For example, Sunday and Wednesday toggled give
			// "BYDAY=SU,WE;".
			sb.Append(SundayToggled ? "SU" : "");
			sb.Append(MondayToggled ? (sb.Length == 0 ? "" : ",") + "MO" : "");
			sb.Append(TuesdayToggled ? (sb.Length == 0 ? "" : ",") + "TU" : "");
			sb.Append(WednesdayToggled ? (sb.Length == 0 ? "" : ",") + "WE" : "");
			sb.Append(ThursdayToggled ? (sb.Length == 0 ? "" : ",") + "TH" : "");
			sb.Append(FridayToggled ? (sb.Length == 0 ? "" : ",") + "FR" : "");
			sb.Append(SaturdayToggled ? (sb.Length == 0 ? "" : ",") + "SA" : "");

			// Returns an empty string when no day is toggled, so no empty BYDAY part is written.
			return sb.Length == 0 ? "" : $"BYDAY={sb};";
		}

		private string BuildBySetPosString()
		{
			// Falls back to an empty string when nothing is selected.
			return (MonthlyPositionPicker.SelectedItem as PickerItem<string,string>)?.Value ?? "";
		}

		private void SetUntilDateMinimum()
		{
			// The until date must be at least one full interval after the start, so the event
			// repeats at least once. For example, Weekly with an interval of 3 gives the start
			// date plus 21 days, and Monthly with an interval of 2 gives AddMonths(2).
			switch (Frequency)
			{
				case RepeatFrequency.Daily:
					UntilDatePicker.MinimumDate = _eventStart.AddDays(Interval);
					break;
				
				case RepeatFrequency.Weekly:
					UntilDatePicker.MinimumDate = _eventStart.AddDays(Interval * 7);
					break;
				
				case RepeatFrequency.EveryOtherWeek:
					UntilDatePicker.MinimumDate = _eventStart.AddDays(14);
					break;
				
				case RepeatFrequency.Monthly:
					UntilDatePicker.MinimumDate = _eventStart.AddMonths(Interval);
					break;
			}
		}

		private void SetNever_Clicked(object sender, System.EventArgs e)
		{
			SetRepeatingType(false);
		}

		private void SetUntilDate_Clicked(object sender, System.EventArgs e)
		{
			SetRepeatingType(true);
		}

		/// <summary>
		/// Shared by both end-choice buttons. Either choice completes step three. The date frame is
		/// shown only when the repetition ends on a date.
		/// </summary>
		private void SetRepeatingType(bool stopsRepeating)
		{
			StepThreeComplete = true;
			SetNextButtonEnabled(true);
			StopsRepeating = stopsRepeating;
			SetButtonToggledState(SetNever, !stopsRepeating);
			SetButtonToggledState(SetUntilDate, stopsRepeating);
			UntilDateFrame.IsVisible = stopsRepeating;
		}

		/// <summary>
		/// Marshals the colour changes onto the main thread, so that any handler can call it.
		/// </summary>
		private static void SetButtonToggledState(BrandButton button, bool isToggled)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				button.BackgroundColor = isToggled ? Color.FromHex("#68c4a4") : Color.FromHex("#e2e2e2");
				button.TextColor = isToggled ? Color.FromHex("#1e1e1e") : Color.FromHex("#636363");
			});
		}
	}
}
