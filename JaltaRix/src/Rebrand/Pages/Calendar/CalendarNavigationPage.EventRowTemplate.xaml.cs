/*
 * Builds the view for one calendar event row in code: a white rounded card holding a coloured bar,
 * an initials avatar, the subject with a repeat icon, a time line and a chevron. Each control
 * binds by string path to the row's binding context, so the data comes from whatever object is
 * assigned there. The card sits inside a padded outer layout, and that outer layout is returned. A
 * shadow effect goes on the outer layout on iOS and on the card on Android, and no other platform
 * gets one.
 */
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        /// <summary>
        /// Each call creates a fresh control tree, so rows share no controls. The binding paths are
        /// plain strings checked only at runtime, so a renamed view-model property leaves its
        /// control blank without an exception.
        /// </summary>
        private object LoadDataTemplate()
        {
            var colorBar = new BoxView
            {
                WidthRequest = 16,
                MinimumWidthRequest = 16,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Start
            };
            // Colour and background both follow DisplayColor, so the bar shows that colour
            // whichever of the two gets painted.
            colorBar.SetBinding(BoxView.ColorProperty, "DisplayColor");
            colorBar.SetBinding(VisualElement.BackgroundColorProperty, "DisplayColor");

            // IsCurrentUser is fixed to true for every row, so only the initials vary from event
            // to event.
            var avatar = new UserAvatarNew
            {
                AvatarSize = JaltaRix.Rebrand.Enums.UserAvatarSize.Large,
                IsCurrentUser = true,
                VerticalOptions = LayoutOptions.Center
            };
            avatar.SetBinding(UserAvatarNew.InitialsProperty, "DisplayInitials");

            var subjectLabel = new BCLabel
            {
                FontSize = 18,
                FontFamily = "RobotoMedium",
                TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"],
                VerticalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Tail truncation keeps a long subject on one line, so it does not push the time label
            // down inside the fixed 72-unit card.
            subjectLabel.SetBinding(Label.TextProperty, "Subject");

            var recurringIcon = new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon
            {
                ResourceId = "calendar-repeat.svg",
                WidthRequest = 15,
                HeightRequest = 15
            };
            // The repeat icon stays hidden unless IsRecurring is true.
            recurringIcon.SetBinding(VisualElement.IsVisibleProperty, "IsRecurring");

            var timeLabel = new BCLabel
            {
                FontSize = 16,
                TextColor = (Color)Application.Current.Resources["NeutralsCharcoal"],
                VerticalOptions = LayoutOptions.Start,
                Padding = 0
            };
            timeLabel.SetBinding(Label.TextProperty, "DisplayTimeDescription");

            // With zero padding and clipping on, the colour bar runs flush to the left edge and is
            // cut to the 8-unit rounded corners.
            var card = new Frame
            {
                HasShadow = false,
                IsClippedToBounds = true,
                BackgroundColor = Color.White,
                CornerRadius = 8,
                Padding = 0,
                HeightRequest = 72,
                MinimumHeightRequest = 72,
                Content = new ListStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 16,
                    Padding = new Thickness(0, 0, 16, 0),
                    Children = 
                    {
                         colorBar,
                         avatar,
                         new ListStackLayout
                         {
                             VerticalOptions = LayoutOptions.Start,
                             Spacing = 2,
                             Padding = new Thickness(0, 14, 0, 0),
                             Children = 
                             {
                                 new ListStackLayout
                                 {
                                    // Subject and repeat icon sit side by side 6 units apart, so
                                    // the icon trails the subject text.
                                    Orientation = StackOrientation.Horizontal,
                                    Spacing = 6,
                                    Children =
                                    {
                                        subjectLabel,
                                        recurringIcon
                                    }
                                 },
                                 timeLabel
                             }
                         },
                         new JaltaRix.Rebrand.Xaml.Controls.Simples.Images.SVGIcon
                         {
                            ResourceId = "bc-icons-fa-chevron-right-gray.svg",
                            WidthRequest = 6,
                            MinimumWidthRequest = 6,
                            HeightRequest = 11,
                            MinimumHeightRequest = 11,
                            VerticalOptions = LayoutOptions.Center
                         }
                    }
                }
            };

            // The outer padding gives a 16-unit side margin and an 8-unit gap above and below each
            // card.
            var root = new ListStackLayout
            {
                Padding = new Thickness(16, 8, 16, 8),
                HeightRequest = 72,
                MinimumHeightRequest = 72,
                Children =
                {
                    card
                }
            };

            // On iOS the shadow is attached to the outer layout rather than the card, with opacity
            // 0.1.
            if (Device.RuntimePlatform == Device.iOS)
            {
                root.SetValue(ShadowEffect.OpacityProperty, 0.1d);
                root.SetValue(ShadowEffect.ColorProperty, Color.Black);
                root.SetValue(ShadowEffect.RadiusProperty, 5d);
                root.SetValue(ShadowEffect.OffsetYProperty, 4d);
            }

            // On Android the shadow is attached to the card itself, with a much higher opacity of
            // 0.8.
            if (Device.RuntimePlatform == Device.Android)
            {
                card.SetValue(ShadowEffect.OpacityProperty, 0.8d);
                card.SetValue(ShadowEffect.ColorProperty, Color.Black);
                card.SetValue(ShadowEffect.RadiusProperty, 5d);
                card.SetValue(ShadowEffect.OffsetYProperty, 4d);
            }

            // The outer layout is returned rather than the card, so the margins and the iOS shadow
            // come with every row.
            return root;
        }
    }
}
