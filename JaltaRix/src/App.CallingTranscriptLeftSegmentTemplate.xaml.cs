/*
 * Builds the view for one transcript segment shown on the left side. It is a three-column grid
 * holding the speaker's avatar and a rounded bubble with the segment text. Beneath the bubble sits
 * a row with a play icon and a time label. Text, initials and time come from bindings to the row's
 * binding context, and colors come from dynamic resources, so the tree needs no further code once
 * it is built.
 */
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace JaltaRix
{
    public partial class App : Application
    {
        private sealed class CallingTranscriptLeftSegmentTemplate
        {
            /// <summary>
            /// Each call creates a fresh element tree and name scope, so several rows built from it
            /// share no controls or registered names.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Column 0 is a fixed 40-unit avatar slot, column 1 sizes to the bubble, and the
                // star column takes the rest. The 56-unit right padding keeps the bubble clear of
                // the far edge. Row 0 holds the avatar and the bubble, and row 1 holds the play
                // row.
                var grid = new Grid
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
                // The grid gets its own name scope so the play icon can be found by name within
                // this tree without clashing with the same name in other rows.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                var speakerAvatar = new UserAvatarNew();
                Grid.SetColumn(speakerAvatar, 0);
                Grid.SetRow(speakerAvatar, 0);
                // End alignment puts the avatar at the bottom of row 0, level with the lower edge
                // of a bubble taller than the avatar.
                speakerAvatar.VerticalOptions = LayoutOptions.EndAndExpand;
                speakerAvatar.HorizontalOptions = LayoutOptions.Fill;
                // The converter is fetched from application resources when the template is built,
                // not when the binding resolves, so the key must already be registered by then.
                speakerAvatar.SetBinding(UserAvatarNew.InitialsProperty, new Binding("SpeakerName", converter: (IValueConverter)Application.Current.Resources["UserNameToInitialsConverter"]));
                speakerAvatar.IsCurrentUser = false;
                speakerAvatar.AvatarSize = UserAvatarSize.Large;
                speakerAvatar.Margin = new Thickness(0);
                speakerAvatar.Padding = new Thickness(0);
                grid.Children.Add(speakerAvatar);

                var segmentFrame = new Frame
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    CornerRadius = 13,
                };
                // Dynamic resources keep the bubble and text colors following any later change to
                // the values stored under these keys.
                segmentFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "CallingTranscriptLeftSegmentBackgroundColor");
                Grid.SetColumn(segmentFrame, 1);
                Grid.SetRow(segmentFrame, 0);
                segmentFrame.HasShadow = false;
                segmentFrame.Padding = new Thickness(16, 8);

                var segmentLabel = new Label();
                segmentLabel.SetBinding(Label.TextProperty, new Binding("SegmentText"));
                segmentLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                segmentLabel.HorizontalOptions = LayoutOptions.Start;
                segmentLabel.FontSize = 16;
                segmentLabel.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptLeftSegmentTextColor");
                segmentFrame.Content = segmentLabel;
                grid.Children.Add(segmentFrame);

                var playLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 21,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(0),
                    Spacing = 8,
                };
                // It shares the bubble's column, so the play row lines up under the bubble rather
                // than under the avatar.
                Grid.SetColumn(playLayout, 1);
                Grid.SetRow(playLayout, 1);

                var playStatusIcon = new SVGIcon();
                ((INameScope)nameScope).RegisterName("PlayStatusImage", playStatusIcon);
                // StyleId falls back to the registered name only when nothing has set it already.
                if (playStatusIcon.StyleId == null)
                {
                    playStatusIcon.StyleId = "PlayStatusImage";
                }
                playStatusIcon.SetValue(SVGIcon.ResourceIdProperty, "play-gray.svg");
                playStatusIcon.VerticalOptions = LayoutOptions.FillAndExpand;
                playStatusIcon.HorizontalOptions = LayoutOptions.StartAndExpand;
                playStatusIcon.MinimumWidthRequest = 17;
                playStatusIcon.MinimumHeightRequest = 17;
                playStatusIcon.WidthRequest = 17;
                playStatusIcon.HeightRequest = 17;
                playStatusIcon.Margin = new Thickness(0);
                playStatusIcon.SetValue(Layout.PaddingProperty, new Thickness(0));
                playLayout.Children.Add(playStatusIcon);

                var timeLabel = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                timeLabel.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptDurationTextColor");
                // The TS value is shown through a converter looked up the same eager way as the
                // initials converter.
                timeLabel.SetBinding(Label.TextProperty, new Binding("TS", converter: (IValueConverter)Application.Current.Resources["SecondsFormatConverter"]));
                playLayout.Children.Add(timeLabel);
                grid.Children.Add(playLayout);

                return grid;
            }
        }
    }
}
