/*
 * Builds the calendar's top bar in code from five pieces laid out left to right: menu button, back
 * arrow, a centred stack with the title and time zone, forward arrow and view-switch button. The
 * title and time zone come from two bindable properties, bound with the bar itself as source. Each
 * button raises its own event again, with the bar rather than the icon as sender.
 */
using System;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Xaml.Components
{
    /// <summary>
    /// The bar above the calendar: the menu icon (OnOpenNavigationTapped), arrows to the previous
    /// and next period (OnNavigateBackwards / OnNavigateForwards), the period's title with the
    /// calendar's time zone under it, and the view switch (OnChangeViewTapped).
    /// </summary>
    public class CalendarNavigationBar : ContentView
    {
        /// <summary>
        /// Both properties default to empty strings, so a bar with nothing set shows a blank title.
        /// </summary>
        public static readonly BindableProperty CalendarTitleProperty = BindableProperty.Create(nameof(CalendarTitle), typeof(string), typeof(CalendarNavigationBar), string.Empty);
        public static readonly BindableProperty CalendarTimezoneProperty = BindableProperty.Create(nameof(CalendarTimezone), typeof(string), typeof(CalendarNavigationBar), string.Empty);

        public string CalendarTitle { get => (string)GetValue(CalendarTitleProperty); set => SetValue(CalendarTitleProperty, value); }
        public string CalendarTimezone { get => (string)GetValue(CalendarTimezoneProperty); set => SetValue(CalendarTimezoneProperty, value); }

        public event EventHandler OnNavigateBackwards;
        public event EventHandler OnNavigateForwards;
        public event EventHandler OnChangeViewTapped;
        public event EventHandler OnOpenNavigationTapped;

        public CalendarNavigationBar()
        {
            var menu = new SVGIconButton { ResourceId = "new-icon-bar-menu.svg", WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.Center };
            // Subscribers receive this bar as sender, not the inner icon, while the icon's event
            // args pass through unchanged.
            menu.SVGIconClickedEvent += (sender, e) => OnOpenNavigationTapped?.Invoke(this, e);

            var back = new SVGIconButton { ResourceId = "arrow-left-purple.svg", WidthRequest = 16, HeightRequest = 16, VerticalOptions = LayoutOptions.Center };
            back.SVGIconClickedEvent += (sender, e) => OnNavigateBackwards?.Invoke(this, e);

            // Back and forward use the same arrow image; Rotation 180 turns this copy around so it
            // points the other way.
            var forward = new SVGIconButton { ResourceId = "arrow-left-purple.svg", Rotation = 180, WidthRequest = 16, HeightRequest = 16, VerticalOptions = LayoutOptions.Center };
            forward.SVGIconClickedEvent += (sender, e) => OnNavigateForwards?.Invoke(this, e);

            var title = new BCLabelBold { FontSize = 16, HorizontalOptions = LayoutOptions.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(CalendarTitle), source: this));
            var timezone = new BCLabel { FontSize = 12, HorizontalOptions = LayoutOptions.Center };
            timezone.SetBinding(Label.TextProperty, new Binding(nameof(CalendarTimezone), source: this));
            // Visibility of the time-zone line comes from CalendarTimezone through
            // StringIsNullOrEmptyConverter, so it is worked out again whenever that text changes.
            timezone.SetBinding(IsVisibleProperty, new Binding(nameof(CalendarTimezone), source: this, converter: new StringIsNullOrEmptyConverter()));

            var changeView = new SVGIconButton { ResourceId = "calendar-day.svg", WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.Center };
            changeView.SVGIconClickedEvent += (sender, e) => OnChangeViewTapped?.Invoke(this, e);

            Padding = new Thickness(16, 8);
            // The background is a dynamic resource, so it follows changes to
            // NavigationHeaderBackgroundColor while the bar is on screen.
            this.SetDynamicResource(BackgroundColorProperty, "NavigationHeaderBackgroundColor");
            // CenterAndExpand on the middle stack lets it take the spare width. That pushes menu
            // and back to the left and forward and view switch to the right, with 16 units between
            // neighbours.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 16,
                Children =
                {
                    menu,
                    back,
                    new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.CenterAndExpand, Children = { title, timezone } },
                    forward,
                    changeView
                }
            };
        }
    }
}
