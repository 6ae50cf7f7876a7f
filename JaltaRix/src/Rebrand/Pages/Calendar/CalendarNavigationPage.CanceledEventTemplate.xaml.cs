/*
 * Builds the row template that a list on this page uses to show a canceled calendar event. Each
 * row is a white rounded card holding an avatar, a struck-through subject followed by a canceled
 * icon, a struck-through time line and a trailing chevron. The template's bindings use
 * CalendarEventViewModel property names, resolved against whatever binding context the list gives
 * each row.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        /// <summary>
        /// Each call returns a new DataTemplate. Its factory lambda runs each time the list creates
        /// a row, so every row gets its own view tree and no views are shared between items.
        /// </summary>
        private static DataTemplate CreateCanceledEventTemplate()
        {
            return new DataTemplate(() =>
            {
                var root = new ListStackLayout
                {
                    Padding = new Thickness(16, 8, 16, 8),
                    HeightRequest = 72,
                    MinimumHeightRequest = 72
                };
                // On iOS the shadow effect is attached to the outer layout, not to the Frame, with
                // a light opacity of 0.1 and a downward offset of 4.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    root.SetValue(ShadowEffect.OpacityProperty, 0.1);
                    root.SetValue(ShadowEffect.ColorProperty, Color.Black);
                    root.SetValue(ShadowEffect.RadiusProperty, 5d);
                    root.SetValue(ShadowEffect.OffsetYProperty, 4d);
                }

                var card = new Frame
                {
                    HeightRequest = 72,
                    MinimumHeightRequest = 72,
                    HasShadow = false,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.White,
                    CornerRadius = 8f,
                    Padding = new Thickness(0),
                    BorderColor = Color.Red
                };
                // On Android the shadow goes on the Frame itself, at a stronger opacity of 0.8 and
                // with no vertical offset, so it spreads evenly around the card.
                if (Device.RuntimePlatform == Device.Android)
                {
                    card.SetValue(ShadowEffect.OpacityProperty, 0.8);
                    card.SetValue(ShadowEffect.ColorProperty, Color.Black);
                    card.SetValue(ShadowEffect.RadiusProperty, 5d);
                    card.SetValue(ShadowEffect.OffsetYProperty, 0d);
                }

                // The 32-unit left padding pushes the avatar away from the card's rounded edge,
                // while the right side keeps 16 before the chevron.
                var row = new ListStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 16,
                    Padding = new Thickness(32, 0, 16, 0)
                };

                var avatar = new UserAvatarNew();
                avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Large);
                // Only the initials come from the item. IsCurrentUser is set to true for every row
                // whatever the event holds, so each avatar gets the same current-user styling.
                avatar.SetBinding(UserAvatarNew.InitialsProperty, nameof(CalendarEventViewModel.DisplayInitials));
                avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, true);
                avatar.VerticalOptions = LayoutOptions.Center;
                row.Children.Add(avatar);

                var details = new ListStackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    Spacing = 2,
                    Padding = new Thickness(0, 10, 0, 0)
                };

                var subjectRow = new ListStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 6
                };

                // The color is looked up each time a row is built. A missing key or a value that
                // is not a Color makes the factory throw while the list is rendering.
                var charcoal = (Color)Application.Current.Resources["NeutralsCharcoal"];

                var subject = new BCLabel
                {
                    TextDecorations = TextDecorations.Strikethrough,
                    FontSize = 18,
                    FontFamily = "RobotoMedium",
                    TextColor = charcoal,
                    VerticalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // nameof only produces the path string "Subject". The binding is resolved at run
                // time against the row's context, so a context of another type compiles but shows
                // nothing.
                subject.SetBinding(Label.TextProperty, nameof(CalendarEventViewModel.Subject));
                subjectRow.Children.Add(subject);

                var canceledIcon = new SVGIcon
                {
                    WidthRequest = 15,
                    HeightRequest = 15
                };
                // The icon is picked by resource name, so the SVG must exist under exactly this
                // name.
                canceledIcon.SetValue(SVGIcon.ResourceIdProperty, "calendar-canceled-event.svg");
                subjectRow.Children.Add(canceledIcon);
                details.Children.Add(subjectRow);

                var time = new BCLabel
                {
                    TextDecorations = TextDecorations.Strikethrough,
                    FontSize = 16,
                    TextColor = charcoal,
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0)
                };
                time.SetBinding(Label.TextProperty, nameof(CalendarEventViewModel.DisplayTimeDescription));
                details.Children.Add(time);
                row.Children.Add(details);

                // Fixed 6×11 size with matching minimums keeps the chevron from shrinking when the
                // details text is wide.
                var chevron = new SVGIcon
                {
                    WidthRequest = 6,
                    MinimumWidthRequest = 6,
                    HeightRequest = 11,
                    MinimumHeightRequest = 11,
                    VerticalOptions = LayoutOptions.Center
                };
                chevron.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-chevron-right-gray.svg");
                row.Children.Add(chevron);

                // Final nesting is root layout → Frame → horizontal row, which puts both shadow
                // placements on the intended element.
                card.Content = row;
                root.Children.Add(card);
                return root;
            });
        }
    }
}
