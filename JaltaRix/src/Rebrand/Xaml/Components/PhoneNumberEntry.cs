/*
 * Composes a bordered row of a tappable country-code label, a thin divider and an entry with a
 * telephone keyboard. The entry's text and placeholder are bound to this view's Text and
 * Placeholder. Text is two-way both as a property and on the binding, so typing updates Text and a
 * page bound to Text receives the change. The code prefix lives only in the label, changes only
 * through AssignPrefix and is never added to Text.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A phone number field with the country calling code in front ("+1"). Tapping the code
    /// raises PrefixTapped, so the page can offer its country list and then call AssignPrefix with
    /// the chosen code; Text is the national number only.
    /// </summary>
    public class PhoneNumberEntry : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(PhoneNumberEntry), string.Empty, BindingMode.TwoWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            nameof(Placeholder), typeof(string), typeof(PhoneNumberEntry), string.Empty);

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public event Action PrefixTapped;

        /// <summary>
        /// Re-raised from the inner entry with that entry as the sender, not this view, and carries
        /// its old and new text values.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChangedEvent;

        private readonly Label PrefixLabel;
        private readonly TPEntry EntryControl;

        public PhoneNumberEntry()
        {
            // "+1" is the prefix until AssignPrefix supplies another one.
            PrefixLabel = new BCLabel
            {
                Text = "+1",
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center
            };
            var prefixTap = new TapGestureRecognizer();
            prefixTap.Tapped += (sender, e) => PrefixTapped?.Invoke();
            PrefixLabel.GestureRecognizers.Add(prefixTap);

            var divider = new BoxView { WidthRequest = 1, VerticalOptions = LayoutOptions.Fill, Margin = new Thickness(0, 8) };
            divider.SetDynamicResource(BoxView.ColorProperty, "NeutralsBorderGray");

            EntryControl = new TPEntry
            {
                Keyboard = Keyboard.Telephone,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Two-way here lets a value set on Text from outside appear in the field, as well as
            // letting typed input flow back.
            EntryControl.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            EntryControl.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            EntryControl.TextChanged += (sender, e) => TextChangedEvent?.Invoke(sender, e);

            var border = new Frame
            {
                HasShadow = false,
                CornerRadius = 12,
                Padding = new Thickness(16, 0),
                HeightRequest = 50,
                BackgroundColor = Color.Transparent,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 12,
                    Children = { PrefixLabel, divider, EntryControl }
                }
            };
            border.SetDynamicResource(Frame.BorderColorProperty, "NeutralsDarkGray");
            Content = border;
        }

        /// <summary>
        /// Shows the given country calling code in front of the number; a code without "+" gets one.
        /// </summary>
        public void AssignPrefix(string code)
        {
            // Null, empty or whitespace-only codes are ignored, which leaves the current prefix in
            // place rather than blanking it.
            if (string.IsNullOrWhiteSpace(code))
            {
                return;
            }

            // For example, "44" becomes "+44" while "+44" is kept as it is. No other characters
            // are checked.
            PrefixLabel.Text = code.StartsWith("+") ? code : "+" + code;
        }
    }
}
