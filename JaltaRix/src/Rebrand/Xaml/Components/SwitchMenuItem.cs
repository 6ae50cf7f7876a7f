/*
 * Builds a settings row with a switch in code: a bold title and the switch side by side, then an
 * optional description and a separator. Every child binds to the row's own bindable properties
 * with the row as source. SwitchIsToggled and the switch's IsToggled are joined by a two-way
 * binding, so the page can read and set the state through the row. The switch's Toggled event is
 * forwarded as SwitchToggledEvent.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A settings row with a switch: title, optional description and a separator line below
    /// (BoxViewIsVisible). SwitchIsToggled follows the switch both ways, and each flip raises
    /// SwitchToggledEvent, also when the page sets SwitchIsToggled itself.
    /// </summary>
    public class SwitchMenuItem : ContentView
    {
        public static readonly BindableProperty ItemTitleProperty = BindableProperty.Create(nameof(ItemTitle), typeof(string), typeof(SwitchMenuItem), string.Empty);
        public static readonly BindableProperty ItemDescriptionProperty = BindableProperty.Create(nameof(ItemDescription), typeof(string), typeof(SwitchMenuItem), string.Empty);
        /// <summary>
        /// TwoWay is the default mode for bindings that target SwitchIsToggled, so a page binding
        /// such as SwitchIsToggled="{Binding X}" writes the user's flip back to X without declaring
        /// a mode.
        /// </summary>
        public static readonly BindableProperty SwitchIsToggledProperty = BindableProperty.Create(nameof(SwitchIsToggled), typeof(bool), typeof(SwitchMenuItem), false, BindingMode.TwoWay);
        public static readonly BindableProperty BoxViewIsVisibleProperty = BindableProperty.Create(nameof(BoxViewIsVisible), typeof(bool), typeof(SwitchMenuItem), true);

        public string ItemTitle { get => (string)GetValue(ItemTitleProperty); set => SetValue(ItemTitleProperty, value); }
        public string ItemDescription { get => (string)GetValue(ItemDescriptionProperty); set => SetValue(ItemDescriptionProperty, value); }
        public bool SwitchIsToggled { get => (bool)GetValue(SwitchIsToggledProperty); set => SetValue(SwitchIsToggledProperty, value); }
        public bool BoxViewIsVisible { get => (bool)GetValue(BoxViewIsVisibleProperty); set => SetValue(BoxViewIsVisibleProperty, value); }

        public event EventHandler<ToggledEventArgs> SwitchToggledEvent;

        public SwitchMenuItem()
        {
            var title = new BCLabelBold { FontSize = 16, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            title.SetBinding(Label.TextProperty, new Binding(nameof(ItemTitle), source: this));

            var toggle = new Switch { VerticalOptions = LayoutOptions.Center };
            toggle.SetDynamicResource(Switch.OnColorProperty, "PrimaryPurple");
            // With TwoWay, a user flip updates SwitchIsToggled, and a value set on SwitchIsToggled
            // moves the switch. Both routes change IsToggled and so raise Toggled below.
            toggle.SetBinding(Switch.IsToggledProperty, new Binding(nameof(SwitchIsToggled), BindingMode.TwoWay, source: this));
            // Disabling the row disables the switch through this binding.
            toggle.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            // The row becomes the sender, and the ToggledEventArgs carry the new value (e.Value).
            toggle.Toggled += (sender, e) => SwitchToggledEvent?.Invoke(this, e);

            var description = new BCLabel { FontSize = 14, Margin = new Thickness(0, 4, 60, 0) };
            description.SetBinding(Label.TextProperty, new Binding(nameof(ItemDescription), source: this));
            // A separate converter instance; visibility is derived from the ItemDescription text
            // in the same way as in StatusFrame.
            description.SetBinding(IsVisibleProperty, new Binding(nameof(ItemDescription), source: this, converter: new StringIsNullOrEmptyConverter()));

            var separator = new Separator { Margin = new Thickness(0, 16, 0, 0) };
            // BoxViewIsVisible defaults to true, so the separator shows unless a page sets it to
            // false, for example on a list's last row.
            separator.SetBinding(IsVisibleProperty, new Binding(nameof(BoxViewIsVisible), source: this));

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { title, toggle } },
                    description,
                    separator
                }
            };
        }
    }
}
