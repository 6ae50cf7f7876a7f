/*
 * Builds a tappable settings row in code: a title label, a turned-around chevron icon and a
 * separator stacked below them. The title follows the bindable ItemTitle property. A single tap
 * recognizer on the whole row forwards every tap to ItemTappedEvent, so pages subscribe to the row
 * rather than to its parts.
 */
using System;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// A settings row: a title with a chevron; tapping the row raises ItemTappedEvent.
    /// </summary>
    public class SettingsMenuItem : ContentView
    {
        public static readonly BindableProperty ItemTitleProperty = BindableProperty.Create(
            nameof(ItemTitle), typeof(string), typeof(SettingsMenuItem), string.Empty);

        public string ItemTitle
        {
            get => (string)GetValue(ItemTitleProperty);
            set => SetValue(ItemTitleProperty, value);
        }

        public event EventHandler ItemTappedEvent;

        public SettingsMenuItem()
        {
            var title = new BCLabel { FontSize = 16, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            // The binding's source is the row itself, so the label follows ItemTitle whatever
            // BindingContext the page hands down to the row.
            title.SetBinding(Label.TextProperty, new Binding(nameof(ItemTitle), source: this));

            var chevron = new SVGIcon
            {
                ResourceId = "bc-icons-fa-breadcrumb-arrow-left-purple.svg",
                Rotation = 180,
                WidthRequest = 12,
                HeightRequest = 12,
                VerticalOptions = LayoutOptions.Center
            };

            var tap = new TapGestureRecognizer();
            // The sender is replaced by the row, so handlers get the SettingsMenuItem rather than
            // the recognizer; the tap event args are passed on unchanged.
            tap.Tapped += (sender, e) => ItemTappedEvent?.Invoke(this, e);
            GestureRecognizers.Add(tap);

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(16, 16),
                        Children = { title, chevron }
                    },
                    new Separator()
                }
            };
        }
    }
}
