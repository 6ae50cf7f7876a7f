/*
 * Builds a form field from a label showing Title at TitleFontSize, stacked above a rounded Frame
 * that holds a TimePicker. The control's Time and the picker's Time stay in step through a two-way
 * binding that passes through a converter dropping whole days. Two focus handlers share one
 * captured value, so the event is raised only after the user has opened the picker and changed its
 * time.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A titled time field with a rounded border, like FormDatePicker; picking a time sets Time
    /// and raises OnTimeSelected.
    /// </summary>
    public class FormTimePicker : ContentView
    {
        /// <summary>
        /// The default mode is TwoWay, so a page that binds Time without naming a mode still gets
        /// back times the user picks.
        /// </summary>
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(FormTimePicker), TimeSpan.Zero, BindingMode.TwoWay);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(FormTimePicker), string.Empty);
        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(nameof(TitleFontSize), typeof(int), typeof(FormTimePicker), 18);
        public static readonly BindableProperty EntryHeightProperty = BindableProperty.Create(nameof(EntryHeight), typeof(int), typeof(FormTimePicker), 42);

        public TimeSpan Time { get => (TimeSpan)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public int TitleFontSize { get => (int)GetValue(TitleFontSizeProperty); set => SetValue(TitleFontSizeProperty, value); }
        public int EntryHeight { get => (int)GetValue(EntryHeightProperty); set => SetValue(EntryHeightProperty, value); }

        public event Action OnTimeSelected;

        public FormTimePicker()
        {
            // Each binding uses source: this, so the label follows the control's own properties
            // whatever BindingContext the page sets.
            var title = new BCLabel { FontFamily = "RobotoMedium" };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            title.SetBinding(Label.FontSizeProperty, new Binding(nameof(TitleFontSize), source: this));

            var timePicker = new TimePicker { FontSize = 16, Margin = new Thickness(16, 0), VerticalOptions = LayoutOptions.Center };
            timePicker.SetDynamicResource(TimePicker.TextColorProperty, "NeutralsCharcoal");
            // The page may set a Time past midnight (now + 30 minutes, added to a date); the picker shows its time of day.
            timePicker.SetBinding(TimePicker.TimeProperty, new Binding(nameof(Time), BindingMode.TwoWay, new TimeOfDayConverter(), source: this));
            // A time is "selected" when the picker closes with another time than it opened with;
            // times set from code or by the binding raise nothing.
            var timeWhenOpened = TimeSpan.Zero;
            // Each time the picker opens, this overwrites the captured value, so the check below
            // compares against the most recent opening only.
            timePicker.Focused += (sender, e) => timeWhenOpened = timePicker.Time;
            timePicker.Unfocused += (sender, e) =>
            {
                // For example, opened at 09:30 and closed at 09:30 raises nothing, while closed at
                // 10:00 raises once. Handlers get no argument and read Time.
                if (timePicker.Time != timeWhenOpened)
                {
                    OnTimeSelected?.Invoke();
                }
            };

            var border = new Frame { HasShadow = false, CornerRadius = 12, Padding = 0, BackgroundColor = Color.Transparent, Content = timePicker };
            border.SetDynamicResource(Frame.BorderColorProperty, "NeutralsDarkGray");
            // EntryHeight sizes only the bordered box, not the title above it.
            border.SetBinding(HeightRequestProperty, new Binding(nameof(EntryHeight), source: this));

            Content = new StackLayout { Spacing = 8, Children = { title, border } };
        }

        private class TimeOfDayConverter : IValueConverter
        {
            /// <summary>
            /// A value of 1 day 00:15 leaves 00:15 after the ticks modulo, so the picker shows a
            /// time of day.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
                TimeSpan.FromTicks(((TimeSpan)value).Ticks % TimeSpan.TicksPerDay);

            /// <summary>
            /// The picked time goes back unchanged, so after a pick Time holds a value under one
            /// day, and any day part the page had set is gone.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => value;
        }
    }
}
