/*
 * Builds the row template for the calling history list, where each row stacks a horizontal caller
 * line above a separator. The caller line holds an avatar, a status label, an optional message
 * icon with a call-type caption, a date and a chevron. Its values come from bindings to the item
 * properties CallerName, CallStatus, MissedCall, HasMessageThread and DisplayDate.
 * loadDataTemplate returns a DataTemplate whose factory runs once per created cell, so each row
 * gets its own controls and resolves those bindings against its own item.
 */
using JaltaRix.Models;
using JaltaRix.Models.Calling;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Labels;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
        /// <summary>
        /// Creates the template; the page can hand it to a list, which calls the factory for each
        /// cell it builds.
        /// </summary>
        DataTemplate loadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // The outer stack is one unit taller than the 70-high caller line it contains
                // first; the separator is added after it.
                var callingItemGrid = new ListStackLayout
                {
                    HeightRequest = 71,
                    MinimumHeightRequest = 71,
                    Padding=new Thickness(16,0,16,0)
                };

                var callerInfoLayout = new ListStackLayout
                {
                    HeightRequest = 70,
                    MinimumHeightRequest = 70,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 16
                };

                var callProfileAvatar = new Rebrand.Xaml.Components.UserAvatarNew() { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.Fill };
                // The binding path is a plain string resolved at runtime, so renaming CallerName
                // on the item model leaves the initials empty without a compile error.
                callProfileAvatar.SetBinding(Rebrand.Xaml.Components.UserAvatarNew.InitialsProperty, "CallerName");
                callProfileAvatar.IsCurrentUser = false;
                callerInfoLayout.Children.Add(callProfileAvatar);


                var callerMainInfo = new ListStackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 4
                };

                var callerName = new BCLabel
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 16,
                    FontAttributes=FontAttributes.None,
                };
                // The label's text comes from CallStatus; its colour is chosen by the two
                // MissedCall triggers below.
                callerName.SetBinding(Label.TextProperty, "CallStatus");               
                // The two triggers cover the values "False" and "True"; if MissedCall matches
                // neither, no setter applies and the label keeps its default text colour.
                callerName.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MissedCall"),
                    Value = "False",
                    Setters =
                {
                    new Setter
                    {
                        // The ResourceDictionary indexer throws if the key is missing, and the
                        // value is read once when the cell is built, so the key must exist in the
                        // application resources.
                        Property = Label.TextColorProperty,
                        Value = Application.Current.Resources["CallingCellTextColor"]
                    }
                }
                });
                callerName.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MissedCall"),
                    Value = "True",
                    Setters =
                {
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = Application.Current.Resources["CallingCellMissedCallTextColor"]
                    }
                }
                });


                callerMainInfo.Children.Add(callerName);


                var callerTitleLayout = new ListStackLayout
                {
                    Spacing = 4,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(callerTitleLayout, 1);

                // The cast throws if PrimaryPurple is not stored as a Color resource.
                SVGIcon calIcon = new SVGIcon  { ResourceId = "new-icon-messages.svg", WidthRequest = 14, HeightRequest = 14,BrushColor= (Color)Application.Current.Resources["PrimaryPurple"] };
                // The message icon takes up space only for items whose HasMessageThread is true.
                calIcon.SetBinding(SVGIcon.IsVisibleProperty, new Binding("HasMessageThread"));
                callerTitleLayout.Children.Add(calIcon);
                // The caption is fixed to "Video" and has no binding, so every row shows the same
                // text.
                DetailText callType = new DetailText
                {
                    FontSize = 12,
                    TextColor = (Color)Application.Current.Resources["CallingCellDateTextColor"],
                    Text = "Video",
                    Margin = new Thickness(0, 0, 0, 0)
                };
                callerTitleLayout.Children.Add(callType);


                callerMainInfo.Children.Add(callerTitleLayout);
                callerInfoLayout.Children.Add(callerMainInfo);

                // callerMainInfo expands to take the spare width, which pushes this
                // date-and-chevron group to the right edge of the row.
                var callerCallInfo = new ListStackLayout
                {
                    Spacing = 16,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                var dateLabel = new BCLabel()
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = 14,
                    TextColor= (Color)Application.Current.Resources["CallingCellTypeTextColor"],
                    FontFamily = "RobotoMedium",

                };
                // DisplayDate is shown as given; any formatting has to happen on the item before
                // binding.
                dateLabel.SetBinding(Label.TextProperty, "DisplayDate");
                callerCallInfo.Children.Add(dateLabel);


                SVGIcon chevron = new SVGIcon
                {
                    ResourceId = "chevron-right-gray.svg",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 6,
                    HeightRequest = 11
                };
                callerCallInfo.Children.Add(chevron);

                callerInfoLayout.Children.Add(callerCallInfo);
                callingItemGrid.Children.Add(callerInfoLayout);

                // The 56-unit left margin keeps the separator from reaching the row's left edge.
                ListViewSeparator separator = new ListViewSeparator
                {
                    Margin = new Thickness(56, 0, 0, 0)
                };
                callingItemGrid.Children.Add(separator);

                // The outer stack is the cell's root view; everything else was added to it or its
                // children above.
                return callingItemGrid;
            });
        }

    }
}
