/*
 * Builds, in code, the visual tree for one transcript row: a three-column, two-row grid with an
 * avatar on the left, a rounded bubble holding the segment text beside it, and a duration label
 * under the bubble. The text and duration come from bindings on SpeakerName, SegmentText and TS,
 * so each row takes its values from whatever binding context the list sets on it. Colors are set
 * as dynamic resources, so they follow later changes to those resource keys.
 */
using Xamarin.Forms;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix
{
    /// <summary>
    /// Xamarin.Forms Application
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Item template for a transcript segment spoken by the other party
        /// </summary>
        private sealed class TranscriptLeftSegmentTemplate
        {
            internal object LoadDataTemplate()
            {
                // The 40-unit first column fixes the avatar width, the Auto second column lets the
                // bubble size to its text, and the Star third column takes the leftover width; the
                // 56-unit right padding keeps the bubble from reaching the far edge.
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 40 },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 4,
                    ColumnSpacing = 8,
                    Padding = new Thickness(16, 8, 56, 8)
                };

                // Set to End so the avatar sits at the bottom of row 0, level with the lower edge
                // of the bubble.
                var avatar = new UserAvatarNew
                {
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };
                Grid.SetColumn(avatar, 0);
                Grid.SetRow(avatar, 0);
                // The converter is fetched from application resources when the template is built,
                // so the "UserNameToInitialsConverter" key must already be registered; the
                // resource dictionary indexer throws if it is missing.
                avatar.SetBinding(UserAvatarNew.InitialsProperty,
                    new Binding("SpeakerName", converter: (IValueConverter)Application.Current.Resources["UserNameToInitialsConverter"]));
                avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, false);
                avatar.SetValue(UserAvatarNew.AvatarSizeProperty, UserAvatarSize.Large);
                grid.Children.Add(avatar);

                var bubble = new Frame
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    CornerRadius = 13,
                    HasShadow = false
                };
                bubble.SetDynamicResource(VisualElement.BackgroundColorProperty, "CallingTranscriptLeftSegmentBackgroundColor");
                Grid.SetColumn(bubble, 1);
                Grid.SetRow(bubble, 0);

                var segmentLabel = new Label
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 16
                };
                segmentLabel.SetBinding(Label.TextProperty, new Binding("SegmentText"));
                segmentLabel.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptLeftSegmentTextColor");
                bubble.Content = segmentLabel;
                grid.Children.Add(bubble);

                var durationLabel = new Label
                {
                    FontSize = 14,
                    Margin = new Thickness(0, 5)
                };
                Grid.SetColumn(durationLabel, 1);
                Grid.SetRow(durationLabel, 1);
                durationLabel.SetDynamicResource(Label.TextColorProperty, "CallingTranscriptDurationTextColor");
                // Placed in row 1 under the bubble in the same column; like the initials
                // converter, "SecondsFormatConverter" must be in application resources when the
                // template is built.
                durationLabel.SetBinding(Label.TextProperty,
                    new Binding("TS", converter: (IValueConverter)Application.Current.Resources["SecondsFormatConverter"]));
                grid.Children.Add(durationLabel);

                return grid;
            }
        }
    }
}
