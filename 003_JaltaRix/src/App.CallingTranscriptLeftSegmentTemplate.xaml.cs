using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace JaltaRix
{
    public partial class App : Application
    {
        /// <summary>
        /// Builds one transcript line for the other party in code: avatar in column 0, text bubble
        /// in column 1, and a play icon with the time under the bubble.
        /// </summary>
        private sealed class CallingTranscriptLeftSegmentTemplate
        {
            internal object LoadDataTemplate()
            {
                // Column 0 is fixed at 40 to hold the avatar, and the bubble column is Auto so it
                // hugs its text. The 56 right padding against 16 on the left keeps these lines
                // visibly offset from the other side's lines.
                var grid0 = new Grid
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(40) },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                    RowSpacing = 4,
                    ColumnSpacing = 8,
                    Padding = new Thickness(16, 8, 56, 8),
                };
                // Each template instance gets its own name scope, so the PlayStatusImage name is
                // unique per row and lookups find this row's icon.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid0, nameScope);

                var UserAvatarNew1 = new UserAvatarNew();
                Grid.SetColumn(UserAvatarNew1, 0);
                Grid.SetRow(UserAvatarNew1, 0);
                // End alignment pins the avatar to the bottom of row 0, beside the last line of a
                // tall bubble.
                UserAvatarNew1.VerticalOptions = LayoutOptions.EndAndExpand;
                UserAvatarNew1.HorizontalOptions = LayoutOptions.Fill;
                UserAvatarNew1.SetBinding(UserAvatarNew.InitialsProperty, new Binding("SpeakerName", converter: (IValueConverter)Application.Current.Resources["UserNameToInitialsConverter"]));
                // IsCurrentUser is false because this template is only for the other party's
                // lines.
                UserAvatarNew1.IsCurrentUser = false;
                // Setting Large fires the size callback, since it differs from the Small default.
                UserAvatarNew1.AvatarSize = UserAvatarSize.Large;
                UserAvatarNew1.Margin = new Thickness(0);
                UserAvatarNew1.Padding = new Thickness(0);
                grid0.Children.Add(UserAvatarNew1);

                var frame3 = new Frame
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    CornerRadius = 13,
                };
                // Dynamic resources let the colours change with the theme without rebuilding the
                // row.
                frame3.SetDynamicResource(VisualElement.BackgroundColorProperty, "CallingTranscriptLeftSegmentBackgroundColor");
                Grid.SetColumn(frame3, 1);
                Grid.SetRow(frame3, 0);
                frame3.HasShadow = false;
                frame3.Padding = new Thickness(16, 8);

                var label4 = new Label();
                label4.SetBinding(Label.TextProperty, new Binding("SegmentText"));
                label4.VerticalOptions = LayoutOptions.CenterAndExpand;
                label4.HorizontalOptions = LayoutOptions.Start;
                label4.FontSize = 16;
                label4.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptLeftSegmentTextColor");
                frame3.Content = label4;
                grid0.Children.Add(frame3);

                var stackLayout9 = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0),
                    Spacing = 8,
                };
                Grid.SetColumn(stackLayout9, 1);
                // Row 1 of the bubble column places the play icon and time directly under the
                // bubble, left-aligned with it.
                Grid.SetRow(stackLayout9, 1);

                var svg10 = new SVGIcon();
                ((INameScope)nameScope).RegisterName("PlayStatusImage", svg10);
                // StyleId is only filled when empty, so any id set earlier is kept.
                if (svg10.StyleId == null)
                {
                    svg10.StyleId = "PlayStatusImage";
                }
                svg10.SetValue(SVGIcon.ResourceIdProperty, "play-gray.svg");
                svg10.VerticalOptions = LayoutOptions.FillAndExpand;
                svg10.HorizontalOptions = LayoutOptions.StartAndExpand;
                svg10.MinimumWidthRequest = 17;
                svg10.MinimumHeightRequest = 17;
                // Minimum and requested sizes are both 17, which keeps the icon from shrinking
                // inside the 21-high row.
                svg10.WidthRequest = 17;
                svg10.HeightRequest = 17;
                svg10.Margin = new Thickness(0);
                svg10.SetValue(Layout.PaddingProperty, new Thickness(0));
                stackLayout9.Children.Add(svg10);

                var label11 = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                label11.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptDurationTextColor");
                // TS is passed through SecondsFormatConverter, so the bound value is formatted for
                // display rather than shown raw.
                label11.SetBinding(Label.TextProperty, new Binding("TS", converter: (IValueConverter)Application.Current.Resources["SecondsFormatConverter"]));
                stackLayout9.Children.Add(label11);
                grid0.Children.Add(stackLayout9);

                return grid0;
            }
        }
    }
}
