/*
 * Builds the calendar page's event list rows, most of which share one card layout built in code
 * rather than in XAML. The constructor runs InitializeComponent first, then takes the template
 * selector from the page resources and assigns a template to each of its slots. Each time a
 * template is used, EventItemTemplate.LoadDataTemplate builds a new view tree: an outer stack,
 * then a rounded white frame, then a horizontal row with a spacer, avatar, subject and time text,
 * a repeat icon and a chevron. Its bindings resolve against whichever item the list sets as the
 * row's binding context.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;
using JaltaRix.Resx;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using VisualElement = Xamarin.Forms.VisualElement;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        public CalendarNavigationPage() : base(true, true, true)
        {
            // This must run before the Resources lookup below, because the selector is declared in
            // the XAML and is only in Resources once it has loaded.
            InitializeComponent();

            // The selector's templates are built in code: the unseen row, the canceled row, and the event row for the other kinds.
            var selector = (CalendarEventTemplateSelector)Resources["CalendarEventTemplateSelector"];
            // DataTemplate takes the method as a factory and calls it once per row it creates, so
            // rows never share views.
            var eventTemplate = new DataTemplate(new EventItemTemplate().LoadDataTemplate);
            // One template object fills five selector slots, so these event kinds all render as
            // the same card.
            selector.EventTemplate = selector.DeletedEventTemplate = selector.CoparentEventTemplate = eventTemplate;
            selector.DeletedCoparentEventTemplate = selector.CoparentCanceledAppointment = eventTemplate;
            selector.CanceledEventTemplate = CreateCanceledEventTemplate();
            selector.UnseenEvent = new DataTemplate(new UnseenEventTemplate().LoadDataTemplate);
        }

        private sealed partial class EventItemTemplate
        {
            internal object LoadDataTemplate()
            {
                // The colour is read from the application resources each time a row is built, and
                // the cast fails if that key holds anything other than a Color.
                var textColor = (Color)Application.Current.Resources["NeutralsCharcoal"];

                var root = new ListStackLayout
                {
                    Padding = new Thickness(16, 8, 16, 8),
                    HeightRequest = 72,
                    MinimumHeightRequest = 72
                };
                // On iOS the shadow effect goes on the outer layout at low opacity. Its 16 by 8
                // padding leaves room around the card for the shadow.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    root.SetValue(ShadowEffect.OpacityProperty, 0.1);
                    root.SetValue(ShadowEffect.ColorProperty, Color.Black);
                    root.SetValue(ShadowEffect.RadiusProperty, 5d);
                    root.SetValue(ShadowEffect.OffsetYProperty, 4d);
                }

                var card = new Frame
                {
                    HasShadow = false,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.White,
                    CornerRadius = 8,
                    Padding = new Thickness(0),
                    HeightRequest = 72,
                    MinimumHeightRequest = 72
                };
                // On Android the shadow goes on the frame itself at a stronger opacity, while
                // HasShadow stays off so the frame's own shadow is not drawn.
                if (Device.RuntimePlatform == Device.Android)
                {
                    card.SetValue(ShadowEffect.OpacityProperty, 0.8);
                    card.SetValue(ShadowEffect.ColorProperty, Color.Black);
                    card.SetValue(ShadowEffect.RadiusProperty, 5d);
                    card.SetValue(ShadowEffect.OffsetYProperty, 4d);
                }

                var row = new ListStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 16,
                    Padding = new Thickness(0, 0, 16, 0)
                };

                // The 16-wide spacer plus the row's 16 spacing puts the avatar 32 from the card's
                // left edge.
                var leftSpacer = new BoxView
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Start,
                    Color = Color.Transparent,
                    BackgroundColor = Color.Transparent,
                    WidthRequest = 16,
                    MinimumWidthRequest = 16
                };
                row.Children.Add(leftSpacer);

                var avatar = new UserAvatarNew();
                avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Large);
                avatar.SetBinding(UserAvatarNew.InitialsProperty, "DisplayInitials");
                // Every row is marked as the current user, whatever the item, and only the
                // initials come from the item.
                avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, true);
                avatar.VerticalOptions = LayoutOptions.Center;
                row.Children.Add(avatar);

                // The 14 top padding places the title and time text down from the top of the
                // 72-high card instead of centring them like the avatar and chevron.
                var details = new ListStackLayout
                {
                    VerticalOptions = LayoutOptions.Start,
                    Spacing = 2,
                    Padding = new Thickness(0, 14, 0, 0)
                };

                var titleRow = new ListStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 6
                };

                // Tail truncation keeps a long subject on one line so it does not push the repeat
                // icon or the chevron out of the row.
                var subjectLabel = new BCLabel
                {
                    FontSize = 18,
                    FontFamily = "RobotoMedium",
                    TextColor = textColor,
                    VerticalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                subjectLabel.SetBinding(Label.TextProperty, "Subject");
                titleRow.Children.Add(subjectLabel);

                var recurringIcon = new SVGIcon
                {
                    WidthRequest = 15,
                    HeightRequest = 15
                };
                recurringIcon.SetValue(SVGIcon.ResourceIdProperty, "calendar-repeat.svg");
                // The repeat icon shows only while the item's IsRecurring is true.
                recurringIcon.SetBinding(VisualElement.IsVisibleProperty, "IsRecurring");
                titleRow.Children.Add(recurringIcon);

                details.Children.Add(titleRow);

                var timeLabel = new BCLabel
                {
                    FontSize = 16,
                    TextColor = textColor,
                    VerticalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0)
                };
                timeLabel.SetBinding(Label.TextProperty, "DisplayTimeDescription");
                details.Children.Add(timeLabel);

                row.Children.Add(details);

                // The chevron has fixed 6 by 11 minimums, so a wide title cannot shrink it.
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

                // The nesting is root, then card, then row; the returned root becomes the list
                // cell's view.
                card.Content = row;
                root.Children.Add(card);
                return root;
            }
        }
    }
}
