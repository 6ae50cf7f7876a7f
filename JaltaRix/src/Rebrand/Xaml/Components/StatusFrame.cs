/*
 * Builds a themed, rounded notice card in code, with four children stacked in order: status,
 * decorated line, secondary line and action button. Each child binds to one of the card's own
 * bindable properties with the card as source, so the page's BindingContext is left free. The two
 * optional text lines derive their visibility from their text, while the button's visibility comes
 * straight from ActionButtonVisible. Button clicks reach the page only through ActionButtonTapped.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A rounded status notice: a bold status line, optional decorated and secondary lines, and
    /// an optional action button (ActionButtonVisible) that raises ActionButtonTapped.
    /// </summary>
    public class StatusFrame : ContentView
    {
        public static readonly BindableProperty StatusTextProperty = BindableProperty.Create(nameof(StatusText), typeof(string), typeof(StatusFrame), string.Empty);
        public static readonly BindableProperty DecoratedTextProperty = BindableProperty.Create(nameof(DecoratedText), typeof(string), typeof(StatusFrame), string.Empty);
        public static readonly BindableProperty SecondaryTextProperty = BindableProperty.Create(nameof(SecondaryText), typeof(string), typeof(StatusFrame), string.Empty);
        public static readonly BindableProperty ActionButtonTextProperty = BindableProperty.Create(nameof(ActionButtonText), typeof(string), typeof(StatusFrame), string.Empty);
        public static readonly BindableProperty ActionButtonVisibleProperty = BindableProperty.Create(nameof(ActionButtonVisible), typeof(bool), typeof(StatusFrame), false);

        public string StatusText { get => (string)GetValue(StatusTextProperty); set => SetValue(StatusTextProperty, value); }
        public string DecoratedText { get => (string)GetValue(DecoratedTextProperty); set => SetValue(DecoratedTextProperty, value); }
        public string SecondaryText { get => (string)GetValue(SecondaryTextProperty); set => SetValue(SecondaryTextProperty, value); }
        public string ActionButtonText { get => (string)GetValue(ActionButtonTextProperty); set => SetValue(ActionButtonTextProperty, value); }
        public bool ActionButtonVisible { get => (bool)GetValue(ActionButtonVisibleProperty); set => SetValue(ActionButtonVisibleProperty, value); }

        public event Action ActionButtonTapped;

        public StatusFrame()
        {
            // One converter instance is shared by both visibility bindings below, and each binding
            // converts its own text value.
            var hasText = new StringIsNullOrEmptyConverter();

            var status = new BCLabelBold { FontSize = 16 };
            status.SetBinding(Label.TextProperty, new Binding(nameof(StatusText), source: this));

            var decorated = new BCLabel { FontSize = 14, TextDecorations = TextDecorations.Underline };
            decorated.SetBinding(Label.TextProperty, new Binding(nameof(DecoratedText), source: this));
            // Text and visibility come from the same property, so whether the line shows is
            // decided by the converter's result for DecoratedText. A hidden child takes no room in
            // the stack.
            decorated.SetBinding(IsVisibleProperty, new Binding(nameof(DecoratedText), source: this, converter: hasText));

            var secondary = new BCLabel { FontSize = 14 };
            secondary.SetBinding(Label.TextProperty, new Binding(nameof(SecondaryText), source: this));
            secondary.SetBinding(IsVisibleProperty, new Binding(nameof(SecondaryText), source: this, converter: hasText));

            var actionButton = new PrimaryButton { HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 8, 0, 0) };
            actionButton.SetBinding(Button.TextProperty, new Binding(nameof(ActionButtonText), source: this));
            // No converter is used here, so the button is hidden until a page sets
            // ActionButtonVisible to true, because its default is false.
            actionButton.SetBinding(IsVisibleProperty, new Binding(nameof(ActionButtonVisible), source: this));
            // ActionButtonTapped is a parameterless Action, so the click's sender and event args
            // are dropped; handlers only learn that the button was clicked.
            actionButton.Clicked += (sender, e) => ActionButtonTapped?.Invoke();

            var frame = new Frame
            {
                HasShadow = false,
                CornerRadius = 13,
                Padding = 16,
                Content = new StackLayout { Spacing = 4, Children = { status, decorated, secondary, actionButton } }
            };
            // A dynamic resource, not a fixed colour, so the background follows the
            // "NeutralsMessageBG" entry if the app's resources change it at runtime.
            frame.SetDynamicResource(BackgroundColorProperty, "NeutralsMessageBG");
            Content = frame;
        }
    }
}
