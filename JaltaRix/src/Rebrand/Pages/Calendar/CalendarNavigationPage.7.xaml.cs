/*
 * Builds, in code, the view tree for one calendar event row: a rounded white card holding an
 * avatar, a subject line with an optional repeat icon, a time line and a right chevron. Each call
 * creates new views, and every binding uses a plain property path, so the values come from the
 * CalendarEventViewModel that is the row's BindingContext. The shadow is attached to a different
 * element on iOS and Android. The charcoal text color is read once from application resources and
 * shared by both labels.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CalendarNavigationPage : JaltaRix.Rebrand.Xaml.Controls.BasePage<JaltaRix.Rebrand.ViewModels.Features.Calendar.CalendarNavigationPageViewModel>
    {
        private sealed partial class EventItemTemplate
        {
            internal object LoadDataTemplate()
            {
                // The resource indexer throws if the "NeutralsCharcoal" key is absent, and the
                // cast fails if the entry is not a Color, so the row cannot be built without that
                // resource.
                var charcoal = (Color)Xamarin.Forms.Application.Current.Resources["NeutralsCharcoal"];

                var root = new ListStackLayout
                {
                    Padding = new Thickness(16d, 8d, 16d, 8d),
                    HeightRequest = 72d,
                    MinimumHeightRequest = 72d
                };
                // On iOS the shadow goes on the outer layout, which sits outside the card that
                // clips its content to its bounds.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    root.SetValue(ShadowEffect.OpacityProperty, 0.1d);
                    root.SetValue(ShadowEffect.ColorProperty, Color.Black);
                    root.SetValue(ShadowEffect.RadiusProperty, 5d);
                    root.SetValue(ShadowEffect.OffsetYProperty, 4d);
                }

                var card = new Frame
                {
                    HasShadow = false,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.White,
                    CornerRadius = 8f,
                    Padding = new Thickness(0d),
                    HeightRequest = 72d,
                    MinimumHeightRequest = 72d
                };
                // On Android the shadow effect sits on the card itself, at 0.8 opacity against 0.1
                // on iOS. The frame's built-in shadow stays off, so at most one shadow is drawn on
                // any platform.
                if (Device.RuntimePlatform == Device.Android)
                {
                    card.SetValue(ShadowEffect.OpacityProperty, 0.8d);
                    card.SetValue(ShadowEffect.ColorProperty, Color.Black);
                    card.SetValue(ShadowEffect.RadiusProperty, 5d);
                    card.SetValue(ShadowEffect.OffsetYProperty, 4d);
                }

                // Left padding is zero because the spacer below supplies the left inset. The
                // 16-unit right padding keeps the chevron off the card edge.
                var row = new ListStackLayout
                {
                    Padding = new Thickness(0d, 0d, 16d, 0d)
                };
                row.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                row.SetValue(StackLayout.SpacingProperty, 16d);

                // The spacer is 16 wide, and the row adds 16 spacing after it, so the avatar
                // starts 32 units from the card's left edge.
                var spacer = new BoxView
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Start,
                    Color = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                    WidthRequest = 16d,
                    MinimumWidthRequest = 16d
                };
                row.Children.Add(spacer);

                var avatar = new UserAvatarNew();
                // IsCurrentUser is fixed to false for every event row, so only the initials vary
                // per item.
                avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Large);
                avatar.SetBinding(UserAvatarNew.InitialsProperty, nameof(CalendarEventViewModel.DisplayInitials));
                avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, false);
                row.Children.Add(avatar);

                // The stack is aligned to Start, so the 14-unit top padding sets where the text
                // lines sit vertically. The chevron, by contrast, is centered.
                var details = new ListStackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0d, 14d, 0d, 0d)
                };
                details.SetValue(StackLayout.SpacingProperty, 2d);

                var titleRow = new ListStackLayout();
                titleRow.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                titleRow.SetValue(StackLayout.SpacingProperty, 6d);

                // The subject is held to one line with tail truncation, so a long subject ends in
                // an ellipsis instead of wrapping inside the 72-unit card.
                var subjectLabel = new BCLabel();
                subjectLabel.SetBinding(Label.TextProperty, nameof(CalendarEventViewModel.Subject));
                subjectLabel.FontSize = 18d;
                subjectLabel.FontFamily = "RobotoMedium";
                subjectLabel.TextColor = charcoal;
                subjectLabel.MaxLines = 1;
                subjectLabel.LineBreakMode = LineBreakMode.TailTruncation;
                titleRow.Children.Add(subjectLabel);

                // The repeat icon is shown only while IsRecurring is true, and it sits 6 units
                // after the subject.
                var recurringIcon = new SVGIcon();
                recurringIcon.SetValue(SVGIcon.ResourceIdProperty, "calendar-repeat.svg");
                recurringIcon.SetBinding(VisualElement.IsVisibleProperty, nameof(CalendarEventViewModel.IsRecurring));
                recurringIcon.WidthRequest = 15d;
                recurringIcon.MinimumWidthRequest = 15d;
                recurringIcon.HeightRequest = 15d;
                recurringIcon.MinimumHeightRequest = 15d;
                titleRow.Children.Add(recurringIcon);
                details.Children.Add(titleRow);

                var timeLabel = new BCLabel();
                timeLabel.SetBinding(Label.TextProperty, nameof(CalendarEventViewModel.DisplayTimeDescription));
                timeLabel.FontSize = 16d;
                timeLabel.TextColor = charcoal;
                details.Children.Add(timeLabel);
                row.Children.Add(details);

                // The chevron has no binding, so it looks the same on every row.
                var chevron = new SVGIcon();
                chevron.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-chevron-right-gray.svg");
                chevron.WidthRequest = 6d;
                chevron.MinimumWidthRequest = 6d;
                chevron.HeightRequest = 11d;
                chevron.MinimumHeightRequest = 11d;
                chevron.VerticalOptions = LayoutOptions.Center;
                row.Children.Add(chevron);

                // The outer layout is returned, not the card, so the iOS shadow set on it is part
                // of the item.
                card.Content = row;
                root.Children.Add(card);
                return root;
            }
        }
    }
}
