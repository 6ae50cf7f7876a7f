/*
 * Builds in code the visual row for one call-log entry in the calling history list: an outer
 * vertical stack holds a horizontal content row followed by a separator. The content row places an
 * avatar, a details column with the call status and a type line, then a date and chevron at the
 * trailing edge. Text, visibility and initials are bound by CallingLogItem property names, while
 * colors are looked up in application resources through FindResource. The status label's color is
 * switched by two data triggers on MissedCall.
 */
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
        private sealed partial class CallingLogItemTemplate
        {
            /// <summary>
            /// Creates a new control tree on each call, so no element is shared between rows; the
            /// result is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The outer row is 71 high, one more than the 70-high content row, and also holds
                // the separator appended at the end.
                var rowLayout = new ListStackLayout
                {
                    HeightRequest = 71d,
                    MinimumHeightRequest = 71d,
                    Padding = new Thickness(16d, 0d)
                };

                var contentLayout = new ListStackLayout
                {
                    HeightRequest = 70d,
                    MinimumHeightRequest = 70d,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 16d
                };

                var avatar = new UserAvatarNew
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Fill
                };
                // The avatar's initials property receives the caller name as bound.
                avatar.SetBinding(UserAvatarNew.InitialsProperty, nameof(CallingLogItem.CallerName));
                // Fixed to false for every row: the avatar is the other party's.
                avatar.SetValue(UserAvatarNew.IsCurrentUserProperty, false);
                contentLayout.Children.Add(avatar);

                var detailsLayout = new ListStackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 4d
                };

                var statusLabel = new BCLabel
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // Only the text is bound here; the color is left to the triggers added below.
                statusLabel.SetBinding(Label.TextProperty, nameof(CallingLogItem.CallStatus));
                statusLabel.FontSize = 16d;
                statusLabel.FontAttributes = FontAttributes.None;

                // This trigger and the next compare the bound MissedCall value against "False" and
                // "True"; if the value matches neither, such as null, no setter applies and the
                // label keeps its default color.
                var answeredCallTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MissedCall"),
                    Value = "False"
                };
                // If the resource key is missing, FindResource returns null and this setter
                // applies null as the color.
                answeredCallTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindResource("CallingCellTextColor")
                });
                statusLabel.Triggers.Add(answeredCallTrigger);

                var missedCallTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MissedCall"),
                    Value = "True"
                };
                missedCallTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindResource("CallingCellMissedCallTextColor")
                });
                statusLabel.Triggers.Add(missedCallTrigger);
                detailsLayout.Children.Add(statusLabel);

                var typeLayout = new ListStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 4d,
                    Padding = new Thickness(0d)
                };
                // Sets the Grid column attached property on the type line.
                Grid.SetColumn(typeLayout, 1);

                var messageIcon = new SVGIcon
                {
                    WidthRequest = 14d,
                    HeightRequest = 14d
                };
                // Sets the icon's resource id to a fixed SVG asset name.
                messageIcon.SetValue(SVGIcon.ResourceIdProperty, "new-icon-messages.svg");
                // Unboxing the FindResource result to Color throws when the key is missing, so
                // this resource must exist before any row is built; the same holds for the other
                // direct Color casts below.
                messageIcon.BrushColor = (Color)FindResource("PrimaryPurple");
                // The message icon is shown only when the entry has a message thread; when hidden,
                // the type text sits at the start of its line.
                messageIcon.SetBinding(VisualElement.IsVisibleProperty, nameof(CallingLogItem.HasMessageThread));
                typeLayout.Children.Add(messageIcon);

                var typeLabel = new DetailText
                {
                    Text = "Phone",
                    Margin = new Thickness(0d)
                };
                typeLabel.FontSize = 12d;
                typeLabel.TextColor = (Color)FindResource("CallingCellDateTextColor");
                typeLayout.Children.Add(typeLabel);

                detailsLayout.Children.Add(typeLayout);
                contentLayout.Children.Add(detailsLayout);

                // Aligned to End while the details column uses StartAndExpand, so the details take
                // the spare width and the date and chevron sit at the trailing edge.
                var dateLayout = new ListStackLayout
                {
                    Spacing = 16d,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                var dateLabel = new BCLabel
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                dateLabel.SetBinding(Label.TextProperty, nameof(CallingLogItem.DisplayDate));
                dateLabel.FontSize = 14d;
                dateLabel.TextColor = (Color)FindResource("CallingCellTypeTextColor");
                dateLabel.FontFamily = "RobotoMedium";
                dateLayout.Children.Add(dateLabel);

                var chevronIcon = new SVGIcon
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 6d,
                    HeightRequest = 11d
                };
                chevronIcon.SetValue(SVGIcon.ResourceIdProperty, "chevron-right-gray.svg");
                dateLayout.Children.Add(chevronIcon);

                contentLayout.Children.Add(dateLayout);
                rowLayout.Children.Add(contentLayout);

                // The separator is indented 56 from the left, inside the row's own 16 horizontal
                // padding.
                var separator = new ListViewSeparator
                {
                    Margin = new Thickness(56d, 0d, 0d, 0d)
                };
                rowLayout.Children.Add(separator);

                return rowLayout;
            }

            /// <summary>
            /// Returns null when there is no current Application, when it has no resource
            /// dictionary, or when the key is absent, because value starts as null and TryGetValue
            /// leaves it null on a miss.
            /// </summary>
            private static object FindResource(string key)
            {
                object value = null;
                Application.Current?.Resources?.TryGetValue(key, out value);
                return value;
            }
        }
    }
}
