/*
 * Builds the row template for the voicemail history list in code. Each row shows a red unseen dot
 * over a caller avatar, then the call length, a message icon with a fixed "Video" caption, and on
 * the right the display date and a chevron. Every value comes from a binding on the row's item:
 * IsUnseen, CallerName, CallLength, MissedCall, HasMessageThread and DisplayDate. Colors are
 * resolved through StaticResource, so an entry in the page's own resources takes precedence over
 * the application-wide one with the same key.
 */
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class VoicemailHistoryPage : BaseSubPage<CallingHistoryPageViewModel>
    {
        /// <summary>
        /// Checks the page dictionary first and falls back to Application.Current.Resources only
        /// when the page has no dictionary or no entry. The application indexer throws
        /// KeyNotFoundException if the key is missing there as well, so every key used below must
        /// exist in one of the two dictionaries.
        /// </summary>
        private object StaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Nothing is built here. The factory lambda runs each time the template creates content,
        /// so every row gets its own fresh set of views and bindings.
        /// </summary>
        private DataTemplate LoadCoparentVoicemailTemplate()
        {
            return new DataTemplate(() =>
            {
                // The left margin of -12 pulls the 6-unit dot outside the grid's left edge, into
                // the cell's 16-unit horizontal padding.
                var unseenIndicator = new Ellipse
                {
                    HeightRequest = 6,
                    WidthRequest = 6,
                    Fill = new BrushTypeConverter().ConvertFromInvariantString("Red") as Brush,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(-12, 0, 0, 0)
                };
                unseenIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsUnseen");

                var avatar = new UserAvatarNew
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Fill,
                    IsCurrentUser = false
                };
                avatar.SetBinding(UserAvatarNew.InitialsProperty, "CallerName");

                // Neither child sets a row or column, so both sit in cell 0,0 and the dot overlays
                // the avatar's left side.
                var initialGrid = new Grid
                {
                    Children =
                    {
                        unseenIndicator,
                        avatar
                    }
                };

                //Main stack
                var verticalStackMain = new ListStackLayout
                {
                    HeightRequest = 70,
                    MinimumHeightRequest = 70,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 16
                };

                //Details stack
                var detailsStack = new ListStackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                var callTime = new BCLabel
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // The font size and weight are set after the binding, and the color is left to the
                // two triggers below.
                callTime.SetBinding(Label.TextProperty, "CallLength");

                callTime.FontSize = 16;
                callTime.FontAttributes = FontAttributes.None;
                // The two triggers together cover both boolean values of MissedCall. For example,
                // MissedCall true applies CallingCellMissedCallTextColor. If the bound value is
                // neither true nor false, neither trigger matches and the label keeps its default
                // color.
                callTime.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MissedCall"),
                    Value = false,
                    Setters = { new Setter { Property = Label.TextColorProperty, Value = StaticResource("CallingCellTextColor") } }
                });
                callTime.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MissedCall"),
                    Value = true,
                    Setters = { new Setter { Property = Label.TextColorProperty, Value = StaticResource("CallingCellMissedCallTextColor") } }
                });

                detailsStack.Children.Add(callTime);

                var messageIcon = new SVGIcon
                {
                    ResourceId = "new-icon-messages.svg",
                    BrushColor = (Color)StaticResource("PrimaryPurple"),
                    WidthRequest = 14,
                    HeightRequest = 14,
                };
                // The icon hides when HasMessageThread is false, while the "Video" caption next to
                // it stays visible.
                messageIcon.SetBinding(VisualElement.IsVisibleProperty, "HasMessageThread");

                //Content stack
                var contentStack = new ListStackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 4,
                    Padding = new Thickness(0),
                    Children =
                    {
                        messageIcon,
                        new DetailText
                        {
                            Text = "Video",
                            Margin = new Thickness(0),
                            FontSize = 12,
                            FontFamily = "RobotoMedium",
                            TextColor = (Color)StaticResource("CallingCellDateTextColor")
                        }
                    }
                };
                Grid.SetColumn(contentStack, 1);

                // The order of the adds to verticalStackMain sets the left-to-right order: avatar
                // grid first, then details, then the right-hand stack.
                verticalStackMain.Children.Add(initialGrid);
                detailsStack.Children.Add(contentStack);

                var stackRight = new ListStackLayout
                {
                    Spacing = 16,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal
                };

                var dateLabel = new BCLabel
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                dateLabel.SetBinding(Label.TextProperty, "DisplayDate");

                dateLabel.FontSize = 14;
                dateLabel.FontFamily = "RobotoMedium";
                // Unlike the call length, the date color is fixed and does not change for missed
                // calls.
                dateLabel.TextColor = (Color)StaticResource("CallingCellTypeTextColor");
                stackRight.Children.Add(dateLabel);

                stackRight.Children.Add(new SVGIcon
                {
                    ResourceId = "chevron-right-gray.svg",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 6,
                    HeightRequest = 11
                });

                verticalStackMain.Children.Add(detailsStack);
                verticalStackMain.Children.Add(stackRight);
                

                // The 71-unit height leaves room beyond the 70-unit main row for the separator
                // stacked below it. The separator's 56-unit left margin starts it to the right of
                // the cell's left edge.
                var cell = new ListStackLayout
                {
                    HeightRequest = 71,
                    MinimumHeightRequest = 71,
                    Padding = new Thickness(16, 0),
                    Children =
                    {
                        verticalStackMain,
                        new ListViewSeparator { Margin = new Thickness(56, 0, 0, 0) },
                    }
                };

                // The outer stack is the row's root view. Its vertical orientation places the
                // separator beneath the horizontal main row.
                return cell;

            });
        }
    }
}
