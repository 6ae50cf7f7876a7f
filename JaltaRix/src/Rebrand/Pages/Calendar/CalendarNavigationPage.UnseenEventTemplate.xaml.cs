/*
 * Builds the view for one list item that marks an unseen calendar event, entirely in code rather
 * than from XAML. The tree nests a fixed-height container, a rounded card with a vertical
 * gradient, and a horizontal row holding an avatar with an overlaid dot and a fixed caption. The
 * only data-bound value is the avatar's initials, read from the item's binding context. The shadow
 * goes on a different element depending on the platform.
 */
using Rg.Plugins.Popup.Services;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        private sealed partial class UnseenEventTemplate
        {
            internal object LoadDataTemplate()
            {
                // Height is set both as a request and as a minimum, and the card repeats 72, so
                // the card fills the container's full height.
                var container = new ListStackLayout
                {
                    Padding = new Thickness(16, 8, 16, 8),
                    HeightRequest = 72,
                    MinimumHeightRequest = 72
                };

                // On iOS the shadow is applied to the outer container, and the Frame's own
                // HasShadow stays false.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    container.SetValue(ShadowEffect.OpacityProperty, 0.1);
                    container.SetValue(ShadowEffect.ColorProperty, Color.Black);
                    container.SetValue(ShadowEffect.RadiusProperty, 5d);
                    container.SetValue(ShadowEffect.OffsetYProperty, 4d);
                }

                var card = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 8,
                    Padding = new Thickness(0),
                    HeightRequest = 72,
                    MinimumHeightRequest = 72
                };

                // On Android the shadow goes on the card itself, with a higher opacity (0.8) than
                // on iOS and no Y offset.
                if (Device.RuntimePlatform == Device.Android)
                {
                    card.SetValue(ShadowEffect.OpacityProperty, 0.8);
                    card.SetValue(ShadowEffect.ColorProperty, Color.Black);
                    card.SetValue(ShadowEffect.RadiusProperty, 5d);
                }

                // With the default start point (0,0), an end point of (0,1) makes the gradient run
                // top to bottom across the card.
                var background = new LinearGradientBrush
                {
                    EndPoint = new Point(0, 1)
                };
                background.GradientStops.Add(new GradientStop { Color = Color.FromHex("#178081"), Offset = 0f });
                background.GradientStops.Add(new GradientStop { Color = Color.FromHex("#177E7E"), Offset = 0.5f });
                background.GradientStops.Add(new GradientStop { Color = Color.FromHex("#176E6E"), Offset = 1f });
                card.Background = background;

                // The 32 left padding indents the avatar from the card's left edge.
                var row = new ListStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 16,
                    Padding = new Thickness(32, 0, 0, 0)
                };

                var avatarGrid = new BaseGrid
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };

                var avatar = new UserAvatarNewWhite();
                avatar.SetValue(UserAvatarNewWhite.AvatarSizeProperty, UserAvatarSize.Large);
                // This binding is resolved against the BindingContext that the list assigns to
                // each item.
                avatar.SetBinding(UserAvatarNewWhite.InitialsProperty, nameof(CalendarEventViewModel.DisplayInitials));
                avatar.SetValue(UserAvatarNewWhite.IsCurrentUserProperty, false);
                Grid.SetRow(avatar, 0);
                Grid.SetColumn(avatar, 0);
                avatarGrid.Children.Add(avatar);

                // The dot shares grid cell (0,0) with the avatar. End alignment plus the negative
                // top and right margins pull it up and slightly right, so it overlaps the avatar's
                // upper-right edge.
                var unseenDot = new Ellipse
                {
                    Fill = (Brush)Application.Current.Resources["SecondaryMagenta"],
                    WidthRequest = 14,
                    HeightRequest = 14,
                    MinimumHeightRequest = 14,
                    MinimumWidthRequest = 14,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -22, -3, 0)
                };
                Grid.SetRow(unseenDot, 0);
                Grid.SetColumn(unseenDot, 0);
                avatarGrid.Children.Add(unseenDot);

                row.Children.Add(avatarGrid);

                var textStack = new ListStackLayout
                {
                    VerticalOptions = LayoutOptions.Center
                };

                // The caption is a fixed localized string, so every unseen-event item shows the
                // same text.
                var caption = new BCLabel
                {
                    Text = AppResources.CalendarUnseenEvent,
                    FontFamily = "RobotoMedium",
                    FontSize = 18,
                    TextColor = Color.White
                };
                textStack.Children.Add(caption);

                row.Children.Add(textStack);

                card.Content = row;
                container.Children.Add(card);

                // The outer container is returned as object so the template loader can use it as
                // the item's root view.
                return container;
            }
        }
    }
}
