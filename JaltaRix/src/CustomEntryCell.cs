/*
 * A caption-and-entry row whose caption, entry text, read-only state and keyboard are bindable:
 * each property's change callback copies the new value into the label or the entry, and the
 * entry's text changes are copied back into EntryText. Because EntryText binds two-way by default,
 * what the user types reaches the bound source without a mode set in XAML.
 */
using Xamarin.Forms;

namespace JaltaRix
{
    /// <summary>
    /// A table row with a caption on the left and an entry on the right (the account page's
    /// fields). EditEnabled switches the entry between read-only and editable.
    /// </summary>
    public class CustomEntryCell : ViewCell
    {
        /// <summary>
        /// The callbacks use CaptionLabel and EntryControl, which the constructor creates; a
        /// callback runs only when a value differs from the one held, so the defaults themselves
        /// are never copied into the controls.
        /// </summary>
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
            nameof(LabelText),
            typeof(string),
            typeof(CustomEntryCell),
            string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryCell)bindable).CaptionLabel.Text = (string)newValue);

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(
            nameof(EntryText),
            typeof(string),
            typeof(CustomEntryCell),
            string.Empty,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryCell)bindable).EntryControl.Text = (string)newValue);

        public string EntryText
        {
            get => (string)GetValue(EntryTextProperty);
            set => SetValue(EntryTextProperty, value);
        }

        /// <summary>
        /// The default true matches an entry's own editable start; false makes the entry read-only
        /// and true makes it editable again.
        /// </summary>
        public static readonly BindableProperty EditEnabledProperty = BindableProperty.Create(
            nameof(EditEnabled),
            typeof(bool),
            typeof(CustomEntryCell),
            true,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryCell)bindable).EntryControl.IsReadOnly = !(bool)newValue);

        public bool EditEnabled
        {
            get => (bool)GetValue(EditEnabledProperty);
            set => SetValue(EditEnabledProperty, value);
        }

        public static readonly BindableProperty EntryKeyboardProperty = BindableProperty.Create(
            nameof(EntryKeyboard),
            typeof(Keyboard),
            typeof(CustomEntryCell),
            Keyboard.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryCell)bindable).EntryControl.Keyboard = (Keyboard)newValue);

        public Keyboard EntryKeyboard
        {
            get => (Keyboard)GetValue(EntryKeyboardProperty);
            set => SetValue(EntryKeyboardProperty, value);
        }

        private readonly Label CaptionLabel;

        public Entry EntryControl { get; }

        public CustomEntryCell()
        {
            CaptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 110
            };
            EntryControl = new TPEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Typed text goes into EntryText, whose callback sets the entry's text to that same
            // value; since it is unchanged, no new TextChanged follows and the round ends. Typing
            // "ab" sets EntryText to "a" and then to "ab", one round each.
            EntryControl.TextChanged += (sender, e) => EntryText = e.NewTextValue;

            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0),
                Children = { CaptionLabel, EntryControl }
            };
        }
    }
}
