/*
 * Wraps a TPDatePicker in a bordered Frame under a title label and binds every visual setting and
 * the date range from this view's own properties. Date is bound two-way to the inner picker: a
 * pick flows back into Date, and a Date set in code shows in the picker. Focus is passed on to the
 * inner picker through the kept field.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A titled date field with a rounded border, like FormEntry; picking a date sets Date and
    /// raises OnDateSelected. MinDate and MaxDate bound the dates that can be picked. Date holds
    /// the date alone (midnight), as the picker it wraps, so callers add a time of day to it.
    /// </summary>
    public class FormDatePicker : ContentView
    {
        /// <summary>
        /// Binding is two-way by default. The coerceValue callback keeps only the date part, so a
        /// value at 3:45 PM is stored as midnight of the same day. DateTime.Today is read once,
        /// when the static field is initialized, so every instance defaults to that same day.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(FormDatePicker), DateTime.Today, BindingMode.TwoWay, coerceValue: (bindable, value) => ((DateTime)value).Date);
        /// <summary>
        /// The default range is wide; set MinDate and MaxDate to limit what the inner picker
        /// offers.
        /// </summary>
        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(nameof(MinDate), typeof(DateTime), typeof(FormDatePicker), new DateTime(1900, 1, 1));
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(nameof(MaxDate), typeof(DateTime), typeof(FormDatePicker), new DateTime(2100, 12, 31));
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(FormDatePicker), string.Empty);
        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(nameof(TitleFontSize), typeof(int), typeof(FormDatePicker), 18);
        public static readonly BindableProperty ShowTitleLabelProperty = BindableProperty.Create(nameof(ShowTitleLabel), typeof(bool), typeof(FormDatePicker), true);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(int), typeof(FormDatePicker), 8);
        public static readonly BindableProperty EntryHeightProperty = BindableProperty.Create(nameof(EntryHeight), typeof(int), typeof(FormDatePicker), 42);

        public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }
        public DateTime MinDate { get => (DateTime)GetValue(MinDateProperty); set => SetValue(MinDateProperty, value); }
        public DateTime MaxDate { get => (DateTime)GetValue(MaxDateProperty); set => SetValue(MaxDateProperty, value); }
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public int TitleFontSize { get => (int)GetValue(TitleFontSizeProperty); set => SetValue(TitleFontSizeProperty, value); }
        public bool ShowTitleLabel { get => (bool)GetValue(ShowTitleLabelProperty); set => SetValue(ShowTitleLabelProperty, value); }
        public int Spacing { get => (int)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
        public int EntryHeight { get => (int)GetValue(EntryHeightProperty); set => SetValue(EntryHeightProperty, value); }

        /// <summary>
        /// The args carry the inner picker's old and new dates, passed on unchanged.
        /// </summary>
        public event Action<DateChangedEventArgs> OnDateSelected;

        /// <summary>
        /// Kept as a field so that Focus can reach the inner picker after construction.
        /// </summary>
        private readonly TPDatePicker DatePickerControl;

        public FormDatePicker()
        {
            var title = new BCLabel { FontFamily = "RobotoMedium" };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            title.SetBinding(Label.FontSizeProperty, new Binding(nameof(TitleFontSize), source: this));
            title.SetBinding(IsVisibleProperty, new Binding(nameof(ShowTitleLabel), source: this));

            // The custom format shows the full month name, the day without a leading zero, and a
            // four-digit year, using the current culture's month names.
            DatePickerControl = new TPDatePicker { Format = "MMMM d, yyyy", FontSize = 16, Margin = new Thickness(16, 0), VerticalOptions = LayoutOptions.Center };
            DatePickerControl.SetDynamicResource(DatePicker.TextColorProperty, "NeutralsCharcoal");
            // This two-way binding carries picks back into Date, and Date's coercion then removes
            // any time of day.
            DatePickerControl.SetBinding(DatePicker.DateProperty, new Binding(nameof(Date), BindingMode.TwoWay, source: this));
            DatePickerControl.SetBinding(DatePicker.MinimumDateProperty, new Binding(nameof(MinDate), source: this));
            DatePickerControl.SetBinding(DatePicker.MaximumDateProperty, new Binding(nameof(MaxDate), source: this));
            DatePickerControl.DateSelected += (sender, e) => OnDateSelected?.Invoke(e);

            // The Frame has zero padding, so the picker's 16-unit horizontal margin supplies the
            // inset from the rounded border.
            var border = new Frame { HasShadow = false, CornerRadius = 12, Padding = 0, BackgroundColor = Color.Transparent, Content = DatePickerControl };
            border.SetDynamicResource(Frame.BorderColorProperty, "NeutralsDarkGray");
            // The border's height, not the picker's, follows EntryHeight, which defaults to 42.
            border.SetBinding(HeightRequestProperty, new Binding(nameof(EntryHeight), source: this));

            var layout = new StackLayout { Children = { title, border } };
            // Spacing sets the gap between the title and the border; the default is 8.
            layout.SetBinding(StackLayout.SpacingProperty, new Binding(nameof(Spacing), source: this));
            Content = layout;
        }

        /// <summary>
        /// Opens the date picker.
        /// </summary>
        public new void Focus()
        {
            // Because this method is declared with new, it hides ContentView's Focus rather than
            // overriding it. A call made through a VisualElement reference still reaches the base
            // method, not this one.
            DatePickerControl.Focus();
        }
    }
}
