/*
 * Builds a centred PrimaryButton above a small grey memo label. Both texts are bound to this
 * view's own properties, and a button click or a memo tap becomes a parameterless event.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A primary button with a short memo under it (e.g. "Add bank account" / "Only available for
    /// U.S. bank accounts"); a tap on the button raises ButtonClicked, a tap on the memo IconClicked.
    /// </summary>
    public class MemoButton : ContentView
    {
        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(MemoButton), string.Empty);
        public static readonly BindableProperty ButtonMemoTextProperty = BindableProperty.Create(nameof(ButtonMemoText), typeof(string), typeof(MemoButton), string.Empty);

        public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }
        public string ButtonMemoText { get => (string)GetValue(ButtonMemoTextProperty); set => SetValue(ButtonMemoTextProperty, value); }

        public event Action ButtonClicked;
        public event Action IconClicked;

        public MemoButton()
        {
            var button = new PrimaryButton { HorizontalOptions = LayoutOptions.Center };
            // Binding with source: this reads ButtonText from the control itself, so the button
            // label follows the property whatever BindingContext the page sets.
            button.SetBinding(Button.TextProperty, new Binding(nameof(ButtonText), source: this));
            button.Clicked += (sender, e) => ButtonClicked?.Invoke();

            var memo = new BCLabel { FontSize = 12, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
            memo.SetDynamicResource(Label.TextColorProperty, "NeutralsDarkGray");
            memo.SetBinding(Label.TextProperty, new Binding(nameof(ButtonMemoText), source: this));
            var memoTap = new TapGestureRecognizer();
            // The memo label carries the tap that raises IconClicked. Both events are
            // null-checked, so with no subscriber a tap does nothing.
            memoTap.Tapped += (sender, e) => IconClicked?.Invoke();
            memo.GestureRecognizers.Add(memoTap);

            // The button comes first and the memo second, 8 units apart, with 32 units of space
            // above the pair.
            Content = new StackLayout { Spacing = 8, Margin = new Thickness(0, 32, 0, 0), Children = { button, memo } };
        }
    }
}
