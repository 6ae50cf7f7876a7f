/*
 * Switches the recurrence builder's controls between daily, weekly and monthly frequency and
 * between never-ending and date-bounded end conditions. Each of the four frequency methods sets
 * all three frequency buttons and all six frequency panels, so the last one called fully decides
 * the layout, whatever came before. The selected option gets the light blue highlight and the
 * others turn white. DayToggleState pairs a day button with its on/off flag and repaints the
 * button from that flag.
 */
namespace JaltaRix.Rebrand.Xaml.Components
{
	public partial class CalendarRRuleBuilder : Xamarin.Forms.ContentView
	{
		void ShowDailyFrequency()
		{
			DailyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#8dd6e9");
			WeeklyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;
			MonthlyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;

			DailyIntervalPickerFrame.IsVisible = true;
			WeeklyIntervalPickerFrame.IsVisible = false;
			MonthlyIntervalPickerFrame.IsVisible = false;

			RepeatFrequencyOnDaysLayout.IsVisible = false;
			MonthlyDescriptorLabel.IsVisible = false;
			MonthlyPositionPickerLayout.IsVisible = false;
		}

		void ShowWeeklyFrequency()
		{
			DailyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;
			WeeklyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#8dd6e9");
			MonthlyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;

			DailyIntervalPickerFrame.IsVisible = false;
			WeeklyIntervalPickerFrame.IsVisible = true;
			MonthlyIntervalPickerFrame.IsVisible = false;

			// The weekly view shows the day-of-week row but hides the monthly descriptor and
			// position picker, while the monthly view shows all three.
			RepeatFrequencyOnDaysLayout.IsVisible = true;
			MonthlyDescriptorLabel.IsVisible = false;
			MonthlyPositionPickerLayout.IsVisible = false;
		}

		void ShowMonthlyFrequency()
		{
			DailyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;
			WeeklyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;
			MonthlyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#8dd6e9");

			DailyIntervalPickerFrame.IsVisible = false;
			WeeklyIntervalPickerFrame.IsVisible = false;
			MonthlyIntervalPickerFrame.IsVisible = true;

			RepeatFrequencyOnDaysLayout.IsVisible = true;
			MonthlyDescriptorLabel.IsVisible = true;
			MonthlyPositionPickerLayout.IsVisible = true;
		}

		/// <summary>
		/// Resets to no frequency selected: every frequency button turns white and every
		/// frequency-specific panel is hidden.
		/// </summary>
		void ClearFrequency()
		{
			DailyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;
			WeeklyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;
			MonthlyFrequencyButton.BackgroundColor = Xamarin.Forms.Color.White;

			DailyIntervalPickerFrame.IsVisible = false;
			WeeklyIntervalPickerFrame.IsVisible = false;
			MonthlyIntervalPickerFrame.IsVisible = false;

			RepeatFrequencyOnDaysLayout.IsVisible = false;
			MonthlyDescriptorLabel.IsVisible = false;
			MonthlyPositionPickerLayout.IsVisible = false;
		}

		void ShowUntilNever()
		{
			UntilTypeNeverButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#8dd6e9");
			UntilTypeOnDateButton.BackgroundColor = Xamarin.Forms.Color.White;

			// The date picker stays visible but cannot be edited while the end condition is
			// "never".
			RRuleUntilDatePicker.IsEnabled = false;
		}

		void ShowUntilOnDate()
		{
			UntilTypeNeverButton.BackgroundColor = Xamarin.Forms.Color.White;
			UntilTypeOnDateButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#8dd6e9");

			RRuleUntilDatePicker.IsEnabled = true;
		}

		private sealed class DayToggleState
		{
			public PrimaryButton button;
			public bool isToggled;

			internal void UpdateBackground()
			{
				// Call this after changing isToggled, because setting the flag alone does not
				// repaint the button.
				button.BackgroundColor = isToggled ? Xamarin.Forms.Color.FromHex("#8dd6e9") : Xamarin.Forms.Color.White;
			}
		}
	}
}
