/*
 * Declares the private fields that hold the recurrence builder's named layout elements, typed to
 * match the controls in its XAML, so code in the class can reach those elements by field. The
 * fields stay null until they are assigned from the loaded tree. __InitComponentRuntime loads that
 * tree from the XAML at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Components
{
    // The named elements that CalendarRRuleBuilder.xaml.g.cs builds and assigns in InitializeComponent;
    // that committed file holds the builder's layout but not the field declarations XamlG writes.
    public partial class CalendarRRuleBuilder
    {
        /// <summary>
        /// The @ prefix lets the C# keyword this serve as a field name; the field is typed as the
        /// class itself.
        /// </summary>
        private CalendarRRuleBuilder @this;
        private global::JaltaRix.Rebrand.Xaml.ListStackLayout RRuleBuildLayout;
        private global::JaltaRix.Rebrand.Xaml.ListStackLayout RepeatTypeLayout;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton DailyFrequencyButton;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton WeeklyFrequencyButton;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton MonthlyFrequencyButton;
        private global::JaltaRix.Rebrand.Xaml.ListStackLayout RepeatFrequencyLayout;
        private global::Xamarin.Forms.Frame DailyIntervalPickerFrame;
        private global::JaltaRix.TPPicker DailyIntervalPicker;
        private global::Xamarin.Forms.Frame WeeklyIntervalPickerFrame;
        private global::JaltaRix.TPPicker WeeklyIntervalPicker;
        private global::Xamarin.Forms.Frame MonthlyIntervalPickerFrame;
        private global::JaltaRix.TPPicker MonthlyIntervalPicker;
        private global::JaltaRix.Rebrand.Xaml.BCLabelBold MonthlyDescriptorLabel;
        private global::Xamarin.Forms.Frame MonthlyPositionPickerLayout;
        private global::JaltaRix.TPPicker MonthlyPositionPicker;
        private global::JaltaRix.Rebrand.Xaml.ListStackLayout RepeatFrequencyOnDaysLayout;
        private global::JaltaRix.Rebrand.Xaml.BCLabelBold DaysOnLabel;
        private global::Xamarin.Forms.FlexLayout DayTogglesGrid;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton MondayToggle;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton TuesdayToggle;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton WednesdayToggle;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton ThursdayToggle;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton FridayToggle;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton SaturdayToggle;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton SundayToggle;
        private global::JaltaRix.Rebrand.Xaml.ListStackLayout RepeatUntilLayout;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton UntilTypeNeverButton;
        private global::JaltaRix.Rebrand.Xaml.PrimaryButton UntilTypeOnDateButton;
        private global::JaltaRix.Rebrand.Xaml.Components.FormDatePicker RRuleUntilDatePicker;
        private global::JaltaRix.Rebrand.Xaml.ListStackLayout RepeatDescriptionLayout;
        private global::JaltaRix.Rebrand.Xaml.BCLabel RepeatTextLabel;

        /// <summary>
        /// Builds this view's element tree from the XAML tied to CalendarRRuleBuilder, at runtime;
        /// the fields above are filled in separately, by name, once that tree exists.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(CalendarRRuleBuilder));
        }
    }
}
